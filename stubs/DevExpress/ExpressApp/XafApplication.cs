// Stand-in for the framework: the application. It loads the modules (with the modules they
// require), builds the model, finds controllers and module updaters by reflection, logs on through
// the security strategy, creates object spaces and views, and shows views through its strategy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Validation;

namespace DevExpress.ExpressApp
{
    public class LogonEventArgs : EventArgs
    {
        public LogonEventArgs(object logonParameters) { LogonParameters = logonParameters; }
        public object LogonParameters { get; }
    }

    public class LoggingOffEventArgs : CancelEventArgs
    {
        public LoggingOffEventArgs(object logonParameters, bool canCancel) { LogonParameters = logonParameters; CanCancel = canCancel; }
        public object LogonParameters { get; }
        public bool CanCancel { get; }
    }

    public class CreateCustomModelDifferenceStoreEventArgs : HandledEventArgs
    {
        public ModelDifferenceStore Store { get; set; }
    }

    public class DetailViewCreatingEventArgs : EventArgs
    {
        public DetailViewCreatingEventArgs(string viewId, IObjectSpace objectSpace, object obj, bool isRoot)
        {
            ViewID = viewId; ObjectSpace = objectSpace; Obj = obj; IsRoot = isRoot;
        }
        public string ViewID { get; set; }
        public IObjectSpace ObjectSpace { get; }
        public object Obj { get; set; }
        public bool IsRoot { get; }
        public DetailView View { get; set; }
    }

    public class ModuleList : List<ModuleBase> { }

    public abstract class XafApplication : IDisposable
    {
        List<Type> controllerTypes = new List<Type>();
        ModelDifferenceStore userDifferences;
        /// <summary>While set, logon attempts authenticate in it, so that a user object counts its failed comparisons.</summary>
        internal IObjectSpace LogonObjectSpace;

        protected XafApplication() { ShowViewStrategy = new ShowViewStrategyBase(this); }

        public ModuleList Modules { get; } = new ModuleList();
        public string ApplicationName { get; set; }
        public string Title { get; set; }
        public string ConnectionString { get; set; }
        public IObjectSpaceProvider ObjectSpaceProvider { get; set; }
        public ISecurityStrategyBase Security { get; set; }
        public IModelApplication Model { get; private set; }
        public Window MainWindow { get; protected set; }
        public ShowViewStrategyBase ShowViewStrategy { get; set; }
        public bool IsLoggedOn { get; private set; }

        public event EventHandler<LogonEventArgs> LoggedOn;
        public event EventHandler<LoggingOffEventArgs> LoggingOff;
        public event EventHandler<EventArgs> LoggedOff;
        public event EventHandler<CreateCustomModelDifferenceStoreEventArgs> CreateCustomUserModelDifferenceStore;
        public event EventHandler<DetailViewCreatingEventArgs> DetailViewCreating;
        public event EventHandler SetupComplete;

        /// <summary>The modules with every module they require, required ones first.</summary>
        void ExpandModules()
        {
            var ordered = new List<ModuleBase>();
            void Add(ModuleBase module)
            {
                if (ordered.Any(m => m.GetType() == module.GetType())) return;
                foreach (var type in module.RequiredModuleTypes)
                    Add(Modules.FirstOrDefault(m => m.GetType() == type) ?? (ModuleBase)Activator.CreateInstance(type));
                ordered.Add(module);
            }
            foreach (var module in Modules.ToList()) Add(module);
            Modules.Clear();
            Modules.AddRange(ordered);
        }

        public void Setup()
        {
            ExpandModules();
            if (ObjectSpaceProvider == null) ObjectSpaceProvider = new XPObjectSpaceProvider(ConnectionString);
            SecuritySystem.SetInstance(Security);
            foreach (var module in Modules) module.Setup(this);
            var extenders = new ModelInterfaceExtenders();
            foreach (var module in Modules) module.ExtendModelInterfaces(extenders);
            Model = (IModelApplication)ModelApplicationBase.CreateApplicationModel(extenders, BusinessTypes);
            foreach (var module in Modules) ModelXmlReader.ReadModuleDifferences((ModelApplicationBase)Model, module);
            DevExpress.ExpressApp.Utils.CaptionHelper.ApplicationModel = Model;
            foreach (var editor in Modules.Select(m => m.GetType().Assembly).Distinct().SelectMany(a => a.GetTypes()))
                foreach (var registration in editor.GetCustomAttributes(typeof(Editors.PropertyEditorAttribute), false).Cast<Editors.PropertyEditorAttribute>().Where(r => r.IsDefaultEditor))
                    ((ModelApplicationBase)Model).DefaultPropertyEditors[registration.PropertyType] = editor;
            var types = Modules.SelectMany(m => m.ControllerTypes).Concat(typeof(XafApplication).Assembly.GetTypes()
                .Where(t => typeof(Controller).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic && !t.IsGenericTypeDefinition && t.GetConstructor(Type.EmptyTypes) != null))
                .Where(t => !typeof(SystemModule.DialogController).IsAssignableFrom(t)).Distinct().ToList();
            controllerTypes = types.Where(t => !(t.Assembly == typeof(XafApplication).Assembly && types.Any(o => o != t && t.IsAssignableFrom(o)))).ToList();
            SetupComplete?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerable<Type> BusinessTypes => Modules.SelectMany(m => m.GetExportedTypes()).Distinct();

        /// <summary>The exported classes that are meant to be shown in the navigation, and those of the model's navigation items.</summary>
        public IEnumerable<Type> NavigationTypes => BusinessTypes.Where(t => t.GetCustomAttributes(true)
            .Any(a => a.GetType().Name == "DefaultClassOptionsAttribute" || (a.GetType().Name == "NavigationItemAttribute" && !Equals(a.GetType().GetProperty("IsNavigationItem")?.GetValue(a), false))))
            .Concat(Model.NavigationItems.Select(i => (i.View as IModelListView)?.ModelClass?.TypeInfo?.Type).Where(t => t != null)).Distinct();

        /// <summary>Runs every module's updaters in one object space, then commits it.</summary>
        public virtual void UpdateDatabase()
        {
            using (var objectSpace = ObjectSpaceProvider.CreateUpdatingObjectSpace(true))
            {
                var updaters = Modules.SelectMany(m => m.GetModuleUpdaters(objectSpace, new Version(1, 0))).ToList();
                foreach (var updater in updaters) updater.UpdateDatabaseBeforeUpdateSchema();
                foreach (var updater in updaters) updater.UpdateDatabaseAfterUpdateSchema();
                objectSpace.CommitChanges();
            }
        }

        /// <summary>Authenticates with the security strategy's logon parameters and loads the user's model differences.</summary>
        public virtual void Logon()
        {
            if (Security != null)
            {
                if (LogonObjectSpace != null) Security.Logon(LogonObjectSpace);
                else using (var objectSpace = ObjectSpaceProvider.CreateObjectSpace()) Security.Logon(objectSpace);
            }
            IsLoggedOn = true;
            var args = new CreateCustomModelDifferenceStoreEventArgs();
            CreateCustomUserModelDifferenceStore?.Invoke(this, args);
            userDifferences = args.Handled ? args.Store : null;
            userDifferences?.Load((ModelApplicationBase)Model);
            LoggedOn?.Invoke(this, new LogonEventArgs(Security?.Authentication?.LogonParameters));
        }

        /// <summary>Creates the main window and activates its controllers.</summary>
        public virtual Window ShowMainWindow()
        {
            MainWindow = CreateWindow(TemplateContext.ApplicationWindow, null, true);
            var template = CreateMainWindowTemplate(MainWindow);
            if (template != null) MainWindow.Template = template;
            MainWindow.ActivateControllers();
            return MainWindow;
        }

        /// <summary>The visible main window (the windows layer's form), set as its template before its controllers activate.</summary>
        protected virtual object CreateMainWindowTemplate(Window window) => null;

        public virtual void LogOff()
        {
            var args = new LoggingOffEventArgs(Security?.Authentication?.LogonParameters, true);
            LoggingOff?.Invoke(this, args);
            if (args.Cancel) return;
            MainWindow?.Close();
            MainWindow = null;
            SaveModelChanges();
            Security?.Logoff();
            IsLoggedOn = false;
            LoggedOff?.Invoke(this, EventArgs.Empty);
        }

        public bool IsExiting { get; private set; }

        public virtual void Exit()
        {
            IsExiting = true;
            var window = MainWindow;
            MainWindow = null;
            window?.Close();
            SaveModelChanges();
        }

        public void SaveModelChanges() => userDifferences?.SaveDifference((ModelApplicationBase)Model);

        public IObjectSpace CreateObjectSpace() => ObjectSpaceProvider.CreateObjectSpace();
        public IObjectSpace CreateObjectSpace(Type objectType) => ObjectSpaceProvider.CreateObjectSpace();

        /// <summary>Validates what a view's object space is about to save: broken errors throw; broken warnings and information
        /// are shown through the application, and false means the user cancelled the save.</summary>
        internal static bool Validate(IObjectSpace objectSpace, XafApplication application)
        {
            if (!(objectSpace is XPObjectSpace xpo)) return true;
            var results = Validator.RuleSet.ValidateAll(objectSpace, xpo.Session.GetObjectsToSave().Cast<object>().Where(o => !((DevExpress.Xpo.PersistentBase)o).IsDeleted).ToList(), DefaultContexts.Save);
            return results.Count == 0 || application == null || application.ShowValidationResults(results);
        }

        /// <summary>Shows the broken warning and information rules of a save; false cancels it. Without a user interface the save goes on.</summary>
        protected internal virtual bool ShowValidationResults(List<(ValidationResultType ResultType, string Message)> results) => true;

        // ---- frames and controllers ----

        public Window CreateWindow(TemplateContext context, ICollection<Controller> controllers, bool isMain) =>
            new Window(this, context, CreateControllers().Concat(controllers ?? new Controller[0]), isMain);

        /// <summary>A nested frame with the view controllers (window controllers belong to windows).</summary>
        public NestedFrame CreateNestedFrame(ViewItem viewItem, TemplateContext context) =>
            new NestedFrame(this, context, viewItem, CreateControllers().OfType<ViewController>().ToList());

        /// <summary>The visible control of a nested frame (the windows layer makes one with the frame's actions).</summary>
        protected internal virtual object CreateNestedFrameControl(NestedFrame frame) => null;

        IEnumerable<Controller> CreateControllers() => controllerTypes.Select(t => (Controller)Activator.CreateInstance(t)).ToList();


        // ---- views ----

        /// <summary>The visible control of a view shown outside a window (the windows layer makes one).</summary>
        protected internal virtual object CreateViewControl(View view) => null;

        public string GetListViewId(Type type) => type.Name + "_ListView";
        public string FindListViewId(Type type) => type == null ? null : GetListViewId(type);
        public string FindLookupListViewId(Type type) => type == null ? null : type.Name + "_LookupListView";
        public string GetDetailViewId(Type type) => type.Name + "_DetailView";
        public string FindDetailViewId(Type type) => type == null ? null : GetDetailViewId(type);
        public IModelView FindModelView(string viewId) => Model.Views[viewId];

        public DetailView CreateDetailView(IObjectSpace objectSpace, object obj) => CreateDetailView(objectSpace, obj, true);

        public DetailView CreateDetailView(IObjectSpace objectSpace, object obj, bool isRoot)
        {
            var args = new DetailViewCreatingEventArgs(GetDetailViewId(obj.GetType()), objectSpace, obj, isRoot);
            DetailViewCreating?.Invoke(this, args);
            return args.View ?? CreateDetailView(objectSpace, args.ViewID, isRoot, args.Obj);
        }

        public DetailView CreateDetailView(IObjectSpace objectSpace, string detailViewId, bool isRoot, object obj) =>
            CreateDetailView(objectSpace, (IModelDetailView)Model.Views[detailViewId], isRoot, obj, detailViewId);

        public DetailView CreateDetailView(IObjectSpace objectSpace, IModelDetailView model, bool isRoot, object obj) =>
            CreateDetailView(objectSpace, model, isRoot, obj, model?.Id);

        DetailView CreateDetailView(IObjectSpace objectSpace, IModelDetailView model, bool isRoot, object obj, string id)
        {
            var type = obj?.GetType() ?? model?.ModelClass?.TypeInfo?.Type;
            var view = new DetailView(objectSpace, obj, XafTypesInfo.Instance.FindTypeInfo(type), isRoot) { Id = id ?? GetDetailViewId(type), Model = model, Application = this };
            view.Caption = model?.Caption ?? DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(type.FullName);
            // An object that the user may not write (or, when new, create) is shown read-only.
            var operation = obj != null && objectSpace?.IsNewObject(obj) == true ? SecurityOperations.Create : SecurityOperations.Write;
            view.AllowEdit["Security"] = Security?.IsGranted(new ClientPermissionRequest(type, null, null, operation)) ?? true;
            if (isRoot) objectSpace.Owner = view;
            return view;
        }

        public CollectionSourceBase CreateCollectionSource(IObjectSpace objectSpace, Type objectType, string listViewId) =>
            new CollectionSource(objectSpace, objectType);

        public ListView CreateListView(IObjectSpace objectSpace, Type objectType, bool isRoot) =>
            CreateListView(GetListViewId(objectType), new CollectionSource(objectSpace, objectType), isRoot);

        public ListView CreateListView(string listViewId, CollectionSourceBase collectionSource, bool isRoot) =>
            CreateListView((IModelListView)Model.Views[listViewId], collectionSource, isRoot, listViewId);

        public ListView CreateListView(IModelListView model, CollectionSourceBase collectionSource, bool isRoot) =>
            CreateListView(model, collectionSource, isRoot, model?.Id);

        ListView CreateListView(IModelListView model, CollectionSourceBase collectionSource, bool isRoot, string id)
        {
            var view = new ListView(collectionSource, isRoot) { Id = id ?? GetListViewId(collectionSource.ObjectTypeInfo.Type), Model = model, Application = this };
            var objectType = collectionSource.ObjectTypeInfo.Type;
            var editorType = model?.EditorType ?? Modules.SelectMany(m => m.ListEditorTypes).FirstOrDefault(t => t.GetCustomAttributes(typeof(ListEditorAttribute), true)
                .Cast<ListEditorAttribute>().Any(a => a.IsDefault && a.ListElementType.IsAssignableFrom(objectType)));
            // A grid editor is made with the grid, by the windows layer.
            if (editorType != null && !typeof(Win.Editors.GridListEditor).IsAssignableFrom(editorType)) view.Editor = (ListEditor)Activator.CreateInstance(editorType, model);
            view.Caption = model?.Caption ?? DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(collectionSource.ObjectTypeInfo.FullName);
            if (model != null) view.AllowEdit["Model"] = model.AllowEdit;
            if (isRoot) collectionSource.ObjectSpace.Owner = view;
            return view;
        }

        /// <summary>A dashboard with a list view for each of its model's list view items.</summary>
        public DashboardView CreateDashboardView(IObjectSpace objectSpace, string dashboardViewId, bool isRoot)
        {
            var view = new DashboardView(objectSpace, isRoot) { Id = dashboardViewId, Model = Model.Views[dashboardViewId], Application = this };
            foreach (var item in ((IModelDashboardView)view.Model).Items.OfType<IModelDashboardViewItem>())
                if (item.View is IModelListView list) view.Items.Add(CreateListView(list, new CollectionSource(objectSpace, list.ModelClass.TypeInfo.Type), false));
            return view;
        }

        public virtual void Dispose() { }
    }

    public class ShownWindowEventArgs : HandledEventArgs
    {
        public ShownWindowEventArgs(Window window) { Window = window; }
        public Window Window { get; }
    }

    /// <summary>Shows views: a modal window for popups, dialogs and views opened from nested frames, else in the window the action came from or the main window.</summary>
    public class ShowViewStrategyBase
    {
        public ShowViewStrategyBase(XafApplication application) { Application = application; }

        public XafApplication Application { get; }

        /// <summary>Raised when a modal window opens, before it is shown; a handler that sets Handled answers it.</summary>
        public event EventHandler<ShownWindowEventArgs> ModalWindowShowing;

        public void ShowView(ShowViewParameters parameters, ShowViewSource source)
        {
            var view = parameters.CreatedView;
            if (view == null) return;
            bool modal = parameters.TargetWindow == TargetWindow.NewModalWindow || parameters.TargetWindow == TargetWindow.NewWindow || parameters.Controllers.Any(c => c is SystemModule.DialogController)
                || parameters.Context == TemplateContext.PopupWindow || parameters.Context == TemplateContext.LookupWindow || source?.SourceFrame?.Context == TemplateContext.NestedFrame
                || parameters.TargetWindow == TargetWindow.Default && IsShownModally(source?.SourceFrame);
            if (modal)
            {
                var window = Application.CreateWindow(parameters.Context ?? TemplateContext.PopupWindow, parameters.Controllers, false);
                if (!parameters.Controllers.Any(c => c is SystemModule.DialogController))
                    window.RegisterController(new SystemModule.DialogController { SaveOnAccept = view.ObjectSpace is Xpo.XPNestedObjectSpace }); // OK hands a nested space's edits to its parent
                window.SetView(view);
                var args = new ShownWindowEventArgs(window);
                ModalWindowShowing?.Invoke(this, args);
                if (args.Handled) view.CreateControls();
                else ShowModal(window);
                return;
            }
            var frame = parameters.TargetWindow == TargetWindow.Current && source?.SourceFrame is Window w && !w.IsMain ? w : Application.MainWindow;
            if (frame == null) return;
            if (!frame.SetView(view)) return;
            ShowInFrame(frame);
            view.CreateControls();
        }

        /// <summary>Shows a modal window until it closes (creating the view's controls first); without a screen it stays open for its controllers.</summary>
        protected virtual void ShowModal(Window window) => window.View?.CreateControls();

        /// <summary>True for a frame shown in a modal window: the views it opens are shown in front of it.</summary>
        protected virtual bool IsShownModally(Frame frame) => false;

        protected virtual void ShowInFrame(Frame frame) { }
    }
}

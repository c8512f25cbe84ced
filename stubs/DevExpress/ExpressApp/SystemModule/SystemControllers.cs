// Stand-in for the framework: the system controllers whose actions and events the program uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Validation;

namespace DevExpress.ExpressApp.SystemModule
{
    public sealed class SystemModule : ModuleBase { }

    public class DialogControllerAcceptingEventArgs : CancelEventArgs
    {
        public DialogControllerAcceptingEventArgs(SimpleActionExecuteEventArgs acceptActionArgs) { AcceptActionArgs = acceptActionArgs; }
        public SimpleActionExecuteEventArgs AcceptActionArgs { get; }
        public ShowViewParameters ShowViewParameters => AcceptActionArgs.ShowViewParameters;
    }

    /// <summary>The OK and Cancel of a popup window. Accept validates and (with SaveOnAccept) commits, then closes.</summary>
    public class DialogController : WindowController
    {
        public DialogController()
        {
            AcceptAction = new SimpleAction(this, "DialogOK", "PopupActions") { Caption = "OK", ActionMeaning = ActionMeaning.Accept };
            CancelAction = new SimpleAction(this, "DialogCancel", "PopupActions") { Caption = "Cancel", ActionMeaning = ActionMeaning.Cancel };
            AcceptAction.Execute += (s, e) => Accept(e);
            CancelAction.Execute += (s, e) => Cancel();
        }

        public SimpleAction AcceptAction { get; }
        public SimpleAction CancelAction { get; }
        public bool SaveOnAccept { get; set; } = true;
        public bool CanCloseWindow { get; set; } = true;
        public bool Accepted { get; private set; }
        public event EventHandler<DialogControllerAcceptingEventArgs> Accepting;
        public event EventHandler Cancelling;

        /// <summary>With SaveOnAccept, the edits are saved before Accepting (whose handlers see them stored) and what the handlers change after it.</summary>
        protected virtual void Accept(SimpleActionExecuteEventArgs args)
        {
            var objectSpace = Window.View?.ObjectSpace;
            if (SaveOnAccept && objectSpace != null && objectSpace.IsModified) objectSpace.CommitChanges();
            var accepting = new DialogControllerAcceptingEventArgs(args);
            Accepting?.Invoke(this, accepting);
            if (accepting.Cancel) return;
            if (SaveOnAccept && objectSpace != null && objectSpace.IsModified) objectSpace.CommitChanges();
            Accepted = true;
            if (CanCloseWindow) Window.Close();
        }

        protected virtual void Cancel()
        {
            Cancelling?.Invoke(this, EventArgs.Empty);
            if (CanCloseWindow) Window.Close();
        }
    }

    /// <summary>Save and Cancel of a root view's object space: always in a detail view, in a list view while its object space holds changes.</summary>
    public class ModificationsController : ViewController
    {
        public ModificationsController()
        {
            SaveAction = new SimpleAction(this, "Save", "Save") { Caption = "Save" };
            CancelAction = new SimpleAction(this, "Cancel", "Save") { Caption = "Cancel" };
            SaveAction.Execute += (s, e) => { View.ObjectSpace.CommitChanges(); (View as ListView)?.RefreshDataSource(); };
            CancelAction.Execute += (s, e) => { View.ObjectSpace.Rollback(); (View as ListView)?.RefreshDataSource(); };
            TargetViewNesting = Nesting.Root;
            TypeOfView = typeof(ObjectView);
        }
        public SimpleAction SaveAction { get; }
        public SimpleAction CancelAction { get; }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (!(View is ListView)) return;
            View.ObjectSpace.ObjectChanged += UpdateActionState;
            View.ObjectSpace.Committed += UpdateActionState;
            View.ObjectSpace.Reloaded += UpdateActionState;
            UpdateActionState(this, EventArgs.Empty);
        }

        protected override void OnDeactivated()
        {
            View.ObjectSpace.ObjectChanged -= UpdateActionState;
            View.ObjectSpace.Committed -= UpdateActionState;
            View.ObjectSpace.Reloaded -= UpdateActionState;
            SaveAction.Active.RemoveItem("ObjectSpaceModified");
            CancelAction.Active.RemoveItem("ObjectSpaceModified");
            base.OnDeactivated();
        }

        void UpdateActionState(object sender, EventArgs e)
        {
            if (!(View is ListView)) return;
            SaveAction.Active["ObjectSpaceModified"] = CancelAction.Active["ObjectSpaceModified"] = View.ObjectSpace.IsModified;
        }
    }

    /// <summary>A root view's object space is validated (context Save) whenever it commits, over the objects still to be saved once their
    /// OnSaving has run; the user may cancel a save that breaks warning rules.</summary>
    public class PersistenceValidationController : ViewController
    {
        public PersistenceValidationController() { TargetViewNesting = Nesting.Root; }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (View.ObjectSpace is Xpo.XPObjectSpace objectSpace) objectSpace.Validating += Validate;
        }

        protected override void OnDeactivated()
        {
            if (View.ObjectSpace is Xpo.XPObjectSpace objectSpace) objectSpace.Validating -= Validate;
            base.OnDeactivated();
        }

        void Validate(object sender, CancelEventArgs e) => e.Cancel = !XafApplication.Validate(View.ObjectSpace, Application);
    }

    public class DeleteObjectsViewController : ViewController
    {
        public DeleteObjectsViewController()
        {
            DeleteAction = new SimpleAction(this, "Delete", "Edit") { Caption = "Delete", SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects,
                ConfirmationMessage = "Do you want to delete the selected records?" };
            DeleteAction.Execute += (s, e) =>
            {
                foreach (var obj in e.SelectedObjects.Cast<object>().ToList()) View.ObjectSpace.Delete(obj);
                if (View.IsRoot) View.ObjectSpace.CommitChanges();
                (View as ListView)?.RefreshDataSource();
            };
        }
        public SimpleAction DeleteAction { get; }

        protected override void OnActivated()
        {
            base.OnActivated();
            DeleteAction.Active["NestedDetailView"] = !(View is DetailView && !View.IsRoot);
            // A pick list (Link's) picks objects; it deletes none.
            DeleteAction.Active["LookupWindow"] = Frame.Context != TemplateContext.LookupWindow;
            DeleteAction.Active["Security"] = View.ObjectType == null || SecuritySystem.IsGranted(new ClientPermissionRequest(View.ObjectType, null, null, SecurityOperations.Delete));
        }
    }

    /// <summary>New: its items are the types that can be created in the list; the new object is shown in a detail view.</summary>
    public class NewObjectViewController : ViewController
    {
        public NewObjectViewController()
        {
            NewObjectAction = new SingleChoiceAction(this, "New", "ObjectsCreation") { Caption = "New", ItemType = SingleChoiceActionItemType.ItemIsOperation };
            NewObjectAction.Execute += (s, e) => New(e);
        }

        public SingleChoiceAction NewObjectAction { get; }

        protected override void OnActivated()
        {
            base.OnActivated();
            NewObjectAction.Items.Clear();
            // An object opened from a detail view's collection is edited in a popup of its own; New and Delete are the list's.
            NewObjectAction.Active["NestedDetailView"] = !(View is DetailView && !View.IsRoot);
            var type = View.ObjectTypeInfo?.Type;
            if (type == null) return;
            foreach (var t in new[] { type }.Concat(View.ObjectTypeInfo.Descendants.Select(d => d.Type))
                .Where(t => !t.IsAbstract && SecuritySystem.IsGranted(new ClientPermissionRequest(t, null, null, SecurityOperations.Create))))
                NewObjectAction.Items.Add(new ChoiceActionItem(DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(t.FullName), t));
        }

        void New(SingleChoiceActionExecuteEventArgs e)
        {
            var type = (e.SelectedChoiceActionItem ?? NewObjectAction.Items.FirstOrDefault())?.Data as Type;
            if (type == null) return;
            if (!View.IsRoot && View is ListView nested && nested.CollectionSource is PropertyCollectionSource owner)
            {
                if (owner.MemberInfo.IsAggregated)
                {
                    // An owned object is made in a nested object space; the popup's OK hands it to the owner's, whose Save stores it.
                    var nestedSpace = View.ObjectSpace.CreateNestedObjectSpace();
                    var made = nestedSpace.CreateObject(type);
                    ((IList)owner.MemberInfo.GetValue(nestedSpace.GetObject(owner.MasterObject))).Add(made);
                    nestedSpace.Committed += (s, a) => { owner.Add(View.ObjectSpace.GetObject(made)); nested.RefreshDataSource(); };
                    e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                    e.ShowViewParameters.CreatedView = Application.CreateDetailView(nestedSpace, made, false);
                    return;
                }
                // A detail view's collection: the object is made in the owner's object space, added to the collection and saved by the owner's Save.
                var created = View.ObjectSpace.CreateObject(type);
                owner.Add(created);
                var dialog = new DialogController { SaveOnAccept = false };
                dialog.Cancelling += (s, a) => { owner.Remove(created); View.ObjectSpace.Delete(created); };
                e.ShowViewParameters.Controllers.Add(dialog);
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(View.ObjectSpace, created, false);
                return;
            }
            var objectSpace = View.IsRoot ? Application.CreateObjectSpace() : View.ObjectSpace.CreateNestedObjectSpace();
            var obj = objectSpace.CreateObject(type);
            (View as ListView)?.Editor?.OnNewObjectCreated(obj);
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, obj);
            // A list the object is new in shows it once it is saved, wherever its view was shown.
            if (View.IsRoot && View is ListView sourceList) objectSpace.Committed += (s, a) => { if (!sourceList.IsDisposed) sourceList.RefreshDataSource(); };
        }
    }


    public class CustomProcessListViewSelectedItemEventArgs : HandledEventArgs
    {
        public CustomProcessListViewSelectedItemEventArgs(SimpleActionExecuteEventArgs innerArgs) { InnerArgs = innerArgs; }
        public SimpleActionExecuteEventArgs InnerArgs { get; }
    }

    /// <summary>Opening the current object of a list view.</summary>
    public class ListViewProcessCurrentObjectController : ViewController<ListView>
    {
        public ListViewProcessCurrentObjectController()
        {
            ProcessCurrentObjectAction = new SimpleAction(this, "ListViewShowObject", "ListView") { Caption = "Open", SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
            ProcessCurrentObjectAction.Execute += (s, e) =>
            {
                var args = new CustomProcessListViewSelectedItemEventArgs(e);
                CustomProcessSelectedItem?.Invoke(this, args);
                if (args.Handled || e.CurrentObject == null) return;
                if (!View.IsRoot && View.CollectionSource is PropertyCollectionSource)
                {
                    // A detail view's collection: its object is edited in the owner's object space.
                    e.ShowViewParameters.CreatedView = Application.CreateDetailView(View.ObjectSpace, e.CurrentObject, false);
                    e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                    return;
                }
                var objectSpace = Application.CreateObjectSpace();
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, objectSpace.GetObject(e.CurrentObject));
            };
        }
        public SimpleAction ProcessCurrentObjectAction { get; }

        protected override void OnActivated()
        {
            base.OnActivated();
            ProcessCurrentObjectAction.Active["Security"] = View.ObjectType == null || SecuritySystem.IsGranted(new ClientPermissionRequest(View.ObjectType, null, null, SecurityOperations.Read));
        }

        public event EventHandler<CustomProcessListViewSelectedItemEventArgs> CustomProcessSelectedItem;
    }

    public class LinkUnlinkController : ViewController<ListView>
    {
        public LinkUnlinkController()
        {
            LinkAction = new PopupWindowShowAction { Id = "Link", Caption = "Link", Category = "Link" };
            UnlinkAction = new SimpleAction(this, "Unlink", "Link") { Caption = "Unlink", SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects };
            Actions.Add(LinkAction);
            TargetViewNesting = Nesting.Nested;
            LinkAction.CustomizePopupWindowParams += (s, e) =>
            {
                // The other objects of the element type, from an object space of their own.
                var objectSpace = Application.CreateObjectSpace();
                var linked = Source.Collection.Cast<object>().Select(o => objectSpace.GetKeyValue(o)).ToList();
                var list = Application.CreateListView(objectSpace, View.ObjectTypeInfo.Type, true);
                var key = View.ObjectTypeInfo.KeyMember;
                if (key != null && linked.Count > 0) list.CollectionSource.Criteria["Link"] = new DevExpress.Data.Filtering.UnaryOperator(DevExpress.Data.Filtering.UnaryOperatorType.Not, new DevExpress.Data.Filtering.InOperator(key.Name, linked));
                // A member with a DataSourceProperty offers only the objects of that path from its owner (none while it is empty, in SelectNothing mode).
                var dataSource = Source.MemberInfo.FindAttribute<DevExpress.Persistent.Base.DataSourcePropertyAttribute>();
                var candidates = dataSource == null ? null : DevExpress.Persistent.Base.ReflectionHelper.GetMemberValue(Source.MasterObject, dataSource.DataSourceProperty) as IEnumerable;
                if (key != null && (candidates != null || dataSource?.Mode == DevExpress.Persistent.Base.DataSourcePropertyIsNullMode.SelectNothing))
                    list.CollectionSource.Criteria["DataSourceProperty"] = new DevExpress.Data.Filtering.InOperator(key.Name, (candidates ?? new object[0]).Cast<object>().Select(o => objectSpace.GetKeyValue(o)).ToList());
                e.View = list;
                e.Context = TemplateContext.LookupWindow;
            };
            LinkAction.Execute += (s, e) =>
            {
                foreach (var obj in e.PopupWindowViewSelectedObjects.Cast<object>().ToList()) Source.Add(View.ObjectSpace.GetObject(obj));
                View.RefreshDataSource();
            };
            UnlinkAction.Execute += (s, e) =>
            {
                foreach (var obj in e.SelectedObjects.Cast<object>().ToList()) Source.Remove(obj);
                View.RefreshDataSource();
            };
        }
        public PopupWindowShowAction LinkAction { get; }
        public SimpleAction UnlinkAction { get; }

        PropertyCollectionSource Source => View.CollectionSource as PropertyCollectionSource;

        /// <summary>Link and Unlink are for the collections of plain (not aggregated) associations, many-to-many ones and lists that name their candidates with a DataSourceProperty.</summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            var member = Source?.MemberInfo;
            bool linkable = member != null && !member.IsAggregated && (member.IsAssociation || member.FindAttribute<DevExpress.Xpo.ManyToManyAliasAttribute>() != null
                || member.FindAttribute<DevExpress.Persistent.Base.DataSourcePropertyAttribute>() != null);
            LinkAction.Active["Association"] = UnlinkAction.Active["Association"] = linkable;
        }
    }

    public class RefreshController : ViewController
    {
        public RefreshController()
        {
            RefreshAction = new SimpleAction(this, "Refresh", "View") { Caption = "Refresh" };
            RefreshAction.Execute += (s, e) => { View.ObjectSpace.Refresh(); View.Refresh(); };
            TargetViewNesting = Nesting.Root;
        }
        public SimpleAction RefreshAction { get; }
    }

    public class RecordsNavigationController : ViewController<DetailView>
    {
        public RecordsNavigationController()
        {
            // No Execute handlers are attached, so Next and Previous do nothing in this stub. In
            // XAF they move the detail view to the neighbouring record of the list it was opened
            // from.
            NextObjectAction = new SimpleAction(this, "NextObject", "RecordsNavigation") { Caption = "Next" };
            PreviousObjectAction = new SimpleAction(this, "PreviousObject", "RecordsNavigation") { Caption = "Previous" };
        }
        public SimpleAction NextObjectAction { get; }
        public SimpleAction PreviousObjectAction { get; }
    }

    /// <summary>
    /// This stub declares no actions, unlike XAF, whose controller offers a Reset View Settings
    /// action that restores the view's layout from the model defaults.
    /// </summary>
    public class ResetViewSettingsController : ViewController { }

    public class ShowNavigationItemController : WindowController
    {
        public ShowNavigationItemController()
        {
            TargetWindowType = WindowType.Main;
            ShowNavigationItemAction = new SingleChoiceAction(this, "ShowNavigationItem", "ViewsNavigation") { Caption = "Navigation" };
            ShowNavigationItemAction.Execute += (s, e) =>
            {
                if (e.SelectedChoiceActionItem?.Id != null && Application.Model.Views[e.SelectedChoiceActionItem.Id] is IModelDetailView detailView)
                {
                    // A detail view item shows a new object of its (non-persistent) class.
                    var objectSpace = Application.CreateObjectSpace();
                    e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, detailView, true, objectSpace.CreateObject((Type)e.SelectedChoiceActionItem.Data));
                    e.ShowViewParameters.TargetWindow = TargetWindow.Current;
                    return;
                }
                var type = e.SelectedChoiceActionItem?.Data as Type;
                if (type == null) return;
                e.ShowViewParameters.CreatedView = Application.CreateListView(Application.CreateObjectSpace(), type, true);
                e.ShowViewParameters.TargetWindow = TargetWindow.Current;
            };
        }

        public SingleChoiceAction ShowNavigationItemAction { get; }

        protected override void OnActivated()
        {
            base.OnActivated();
            ShowNavigationItemAction.Items.Clear();
            // Types that the user may not navigate to or read are left out.
            foreach (var type in Application.NavigationTypes.Where(t => SecuritySystem.IsGranted(new ClientPermissionRequest(t, null, null, SecurityOperations.Navigate))
                && SecuritySystem.IsGranted(new ClientPermissionRequest(t, null, null, SecurityOperations.Read))))
                ShowNavigationItemAction.Items.Add(new ChoiceActionItem(DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(type.FullName), type));
            foreach (var view in Application.Model.NavigationItems.Select(i => i.View).OfType<IModelDetailView>())
                ShowNavigationItemAction.Items.Add(new ChoiceActionItem(view.Id, view.Caption, view.ModelClass.TypeInfo.Type));
        }
    }
}

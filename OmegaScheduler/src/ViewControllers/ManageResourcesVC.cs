/*
 * Adds a Manage Resources action to root list views whose editor is a scheduler editor. Activation
 * asks the editor for its resource type and picks an image for it; executing the action makes sure
 * the ResourceDashboard model view holds a list view of that type on its own tab, then opens the
 * dashboard in a separate popup with its own object space and an OK-only dialog. Closing the popup
 * refreshes the scheduler list.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Templates;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using MilaRix.Utils;
using DevExpress.ExpressApp.Model;
using System.Reflection;
namespace OmegaScheduler.ViewControllers {
    public class ManageResourcesVC : ViewController {
        /// <summary>
        /// Static switch that hides the action in every controller instance while true.
        /// </summary>
        public static bool DisableManageResources = false;
        /// <summary>
        /// Set on activation and cleared on deactivation; executing does nothing while it is null.
        /// </summary>
        private Type resourceType = null;
        private IContainer components;
        private SimpleAction actionManageResources;
        public SimpleAction ManageResourcesAction {
            get {
                return this.actionManageResources;
            }
        }
        public ManageResourcesVC() {
            InitializeComponent();

            RegisterActions(components);
            TargetViewType = ViewType.ListView;
            TargetViewNesting = Nesting.Root;
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Set under this controller's key, so other keys can still keep the action hidden.
            actionManageResources.Active[this.Name] = ((ListView)View).Editor is SchedulerListEditorBase && !DisableManageResources;
            if (actionManageResources.Active) {
                resourceType = (((ListView)View).Editor as SchedulerListEditorBase).GetResourceType();
                if (resourceType != null) {
                    actionManageResources.ImageName = MilaRix.Utils.ImageHelper.GetImageName(resourceType);
                }
            }
        }
        protected override void OnDeactivated() {
            resourceType = null;
            base.OnDeactivated();
        }
        private void actionManageResources_Execute(object sender, SimpleActionExecuteEventArgs e) {
            if(this.resourceType != null) {
                CreateDashboardView();
                e.ShowViewParameters.TargetWindow = TargetWindow.Current;
                IObjectSpace os = Application.CreateObjectSpace();
                // A new object space is passed, so edits in the dashboard are kept apart from the
                // list view's.
                e.ShowViewParameters.CreatedView = Application.CreateDashboardView(os, "ResourceDashboard", true);
                // Attached to this view instance only; the handler detaches itself when it fires.
                e.ShowViewParameters.CreatedView.Closed += CreatedView_Closed;
                e.ShowViewParameters.NewWindowTarget = NewWindowTarget.Separate;
                e.ShowViewParameters.Context = TemplateContext.PopupWindow;
                e.ShowViewParameters.CreatedView.Model.ImageName = actionManageResources.ImageName;
                DialogController dialog = new DialogController();
                // Hides Cancel under this controller's key, leaving only the accept button.
                dialog.CancelAction.Active[this.Name] = false;
                e.ShowViewParameters.Controllers.Add(dialog);
            }
        }
        /// <summary>
        /// Adds an item for the resource type's list view only when no existing item shows a class
        /// assignable to that type; the change goes into the shared application model, so later
        /// openings find it.
        /// </summary>
        private void CreateDashboardView() {
            IModelDashboardView dashboardModel = Application.Model.Views["ResourceDashboard"] as IModelDashboardView;
            bool modelFound = false;

            foreach (IModelNode node in dashboardModel.Items) {
                if (node is IModelDashboardViewItem && resourceType.IsAssignableFrom((((node as IModelDashboardViewItem).View as IModelObjectView).ModelClass).TypeInfo.Type)) modelFound = true;
            }
            if (!modelFound) {
                // The node id is the list view id, e.g. Room_ListView for a class named Room.
                IModelDashboardViewItem item = (IModelDashboardViewItem)dashboardModel.Items.AddNode<IModelDashboardViewItem>(Application.GetListViewId(resourceType));
                item.View = Application.Model.Views[Application.GetListViewId(resourceType)];
                item.Id = item.View.Id;
                string pId = "TabbedGroup1";
                string Tab_ID = item.Id + "_Tab";
                // The tabbed group is created once; each added list view gets its own captioned
                // tab inside it.
                if (dashboardModel.Layout[pId] == null)
                    dashboardModel.Layout.AddNode<IModelTabbedGroup>(pId);
                foreach(IModelNode dCol in dashboardModel.Layout) {
                    if (dCol is IModelTabbedGroup && (dCol as IModelTabbedGroup).Id == pId) {
                        IModelLayoutGroup group = (dCol as IModelLayoutElementWithCaption).AddNode<IModelLayoutGroup>();
                        @group.Caption = item.View.Caption;
                        IModelLayoutViewItem vItemNodeDash = group.AddNode<IModelLayoutViewItem>();
                        vItemNodeDash.ViewItem = item;
                    }
                }
            }
        }
        /// <summary>
        /// Prefers the frame's active refresh action and falls back to refreshing the view directly
        /// when that action is missing or inactive.
        /// </summary>
        private void CreatedView_Closed(object sender, EventArgs e) {
            (sender as View).Closed -= CreatedView_Closed;
            RefreshController refreshController = Frame.GetController<RefreshController>();
            if (refreshController != null && refreshController.RefreshAction.Active) refreshController.RefreshAction.DoExecute();
            else
                View.Refresh();
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new Container();
            actionManageResources = new SimpleAction(components);
            actionManageResources.Caption = "Manage Resources";
            actionManageResources.Category = "View";
            actionManageResources.ConfirmationMessage = null;
            actionManageResources.Id = "actionManageResources";
            actionManageResources.ImageName = null;
            actionManageResources.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
            actionManageResources.Shortcut = null;
            actionManageResources.Tag = null;
            actionManageResources.TargetObjectsCriteria = null;
            actionManageResources.TargetViewId = null;
            actionManageResources.ToolTip = null;
            actionManageResources.TypeOfView = null;
            actionManageResources.Execute += new SimpleActionExecuteEventHandler(actionManageResources_Execute);
        }
    }
}

/*
 * Shows a Waiting List action on four activity and call views. It opens the WaitingListEntry list
 * in a new object space as a modal window.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.ViewControllers {
    public class WaitingListVC : ViewController {
        private System.ComponentModel.IContainer components;
        private SimpleAction actionWaitingList;

        public WaitingListVC() {
            InitializeComponent();
            this.RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Views are matched by exact ID, so a renamed or copied view in the model does not get
            // the action.
            if (this.View.Id == "Activity_ListView" ||
                this.View.Id == "Call_ListView" ||
                this.View.Id == "Call_DetailView" ||
                this.View.Id == "ActivityWorksheet_ListView") {
                // The flag is keyed by this controller's name, so other controllers can still hide
                // the action with their own keys.
                this.actionWaitingList.Active[this.Name] = true;
            }
            else {
                this.actionWaitingList.Active[this.Name] = false;
            }
        }

        private void actionWaitingList_Execute(object sender, SimpleActionExecuteEventArgs e) {
            IObjectSpace os = this.Application.CreateObjectSpace();
            e.ShowViewParameters.CreatedView = this.Application.CreateListView(os, typeof(WaitingListEntry), true);
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionWaitingList = new SimpleAction(this.components);
            this.actionWaitingList.Caption = "Waiting List";
            this.actionWaitingList.Category = "View";
            this.actionWaitingList.ConfirmationMessage = null;
            this.actionWaitingList.Id = "actionWaitingList";
            this.actionWaitingList.ImageName = "WaitingList";
            this.actionWaitingList.Shortcut = null;
            this.actionWaitingList.Tag = null;
            this.actionWaitingList.TargetObjectsCriteria = null;
            this.actionWaitingList.TargetViewId = null;
            this.actionWaitingList.ToolTip = null;
            this.actionWaitingList.TypeOfView = null;
            this.actionWaitingList.Execute += new SimpleActionExecuteEventHandler(this.actionWaitingList_Execute);
            this.TargetViewNesting = Nesting.Root;
            this.TypeOfView = typeof(View);
        }
    }
}

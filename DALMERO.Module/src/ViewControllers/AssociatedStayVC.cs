/*
 * Links a new Stay created from the associated-stays list back to the Stay whose detail view holds
 * that list. On activation it hooks the standard New action; when that action runs it waits for
 * the new object's view to build its controls, then sets the new Stay's MasterStay to the parent
 * Stay.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DALMERO.Module.Models.Stays;

namespace DALMERO.Module.ViewControllers {
    public class AssociatedStayVC : ViewController {
        private System.ComponentModel.IContainer components;
        public AssociatedStayVC() {
            InitializeComponent();
            RegisterActions(components);
            TargetViewId = "Stay_AssociatedStays_ListView";
        }

        protected override void OnActivated() {
            base.OnActivated();
            Frame.GetController<NewObjectViewController>().NewObjectAction.Execute += 
                new SingleChoiceActionExecuteEventHandler(NewObjectAction_Execute);
                
        }

        private void NewObjectAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            // The new view's controls do not exist yet when the action executes, so the assignment
            // waits for ControlsCreated.
            e.ShowViewParameters.CreatedView.ControlsCreated += 
                new EventHandler(AssociatedStayVC_ControlsCreated);
        }

        private void AssociatedStayVC_ControlsCreated(object sender, EventArgs e) {
            // Get MasterStay from underlying DetailView
            var detail = this.View.ObjectSpace.Owner as DevExpress.ExpressApp.DetailView;
            // The sender is cast to DetailView; the link is set only when both that view and the
            // owning detail view hold a Stay.
            if ((sender as DevExpress.ExpressApp.DetailView).CurrentObject is Stay &&
                detail != null && detail.CurrentObject != null &&
                detail.CurrentObject is Stay) {
                (((sender as DevExpress.ExpressApp.DetailView)).CurrentObject as Stay).MasterStay =
                  (((sender as DevExpress.ExpressApp.DetailView)).ObjectSpace).GetObject(detail.CurrentObject) as Stay;

            }
        }

        protected override void OnDeactivated() {
            // Unsubscribe from previously subscribed events and release other references and resources.
            Frame.GetController<NewObjectViewController>().NewObjectAction.Execute -=
                new SingleChoiceActionExecuteEventHandler(NewObjectAction_Execute);
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}

/*
 * Turns off the ResetViewSettings controller in each frame whose view activates this controller;
 * with no target view or object type set, that can be any view.
 */
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;

namespace DALMERO.Module.ViewControllers {
    public class DisableViewControllersVC : ViewController {
        private System.ComponentModel.IContainer components;
        public DisableViewControllersVC() {
            InitializeComponent();
        }

        protected override void OnActivated() {
            base.OnActivated();
            //Disable the ResetViewSettings controller
			//Prevents detail view customizations from resetting

            Frame.GetController<ResetViewSettingsController>().Active[this.Name] = false;
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated() {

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

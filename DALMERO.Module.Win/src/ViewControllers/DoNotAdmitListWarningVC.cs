using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DALMERO.Module;
using DALMERO.Module.Models.Clients;


namespace DALMERO.Module.Win.ViewControllers
{
    /// <summary>
    /// View controller for when a client is on the do not admit list
    /// </summary>
    public class DoNotAdmitListWarningVC : ViewController
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of this controller
        /// </summary>
        public DoNotAdmitListWarningVC()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);

            // Limits activation to views whose object type is GenericPerson or a descendant, so
            // the warning never runs for other records.
            TargetObjectType = typeof(GenericPerson);
        }

        #region Methods

        /// <summary>
        /// Actions to perform when this controller is activated
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            
            // Register Event Handlers
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
        }
        /// <summary>
        /// Actions to perform when this controller is deactivated
        /// </summary>
        protected override void OnDeactivated()
        {
            // Unregister Event Handlers
            View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);

            base.OnDeactivated();
        }
        /// <summary>
        /// Actions to perform when this controller's view controls are created
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Runs once the controls exist so the warning appears when the record first opens,
            // before any current object change.
            CheckAdmitList();
        }
        /// <summary>
        /// Actions to perform when the current object changes
        /// </summary>
        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            // Only nested views re-check on a current object change; a root view is covered by the
            // check made when its controls are created.
            if (!this.View.IsRoot)
            {
                CheckAdmitList();
            }
        }
        /// <summary>
        /// Checks the admit list for the client
        /// </summary>
        private void CheckAdmitList()
        {
            GenericPerson person = this.View.CurrentObject as GenericPerson;
            if (person != null)
            {
                // A client counts as barred either by the permanent flag or by a bar date still in
                // the future; a past or unset date alone does not warn.
                if (person.DoNotAdmit || person.DoNotAdmitUntil > DateTime.Now)
                {
                    // Read-only views get no warning, so browsing a barred client's record stays
                    // silent.
                    if ((bool)this.View.AllowEdit)
                    {
                        // The message box is held back while the splash screen is running, where a
                        // modal dialog would appear behind it or block startup.
                        if ((this.Application as WinApplication).SplashScreen == null || !(this.Application as WinApplication).SplashScreen.IsStarted)
                        {
                            XtraMessageBox.Show(CaptionHelper.GetLocalizedText("Exceptions", "DoNotAdmitWarning"));
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}

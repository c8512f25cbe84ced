/*
 * Centers the window that shows the license file and activation parameter detail views. On
 * activation it either centers the frame's current template at once or, if the frame has no
 * template yet, waits for the frame's TemplateChanged event and centers the form then.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;

namespace OmegaConfigurationServerUtils.CustomControllers
{
    public class LicensePopupWC : ViewController
    {
        private System.ComponentModel.IContainer components;
        public LicensePopupWC()
        {
            InitializeComponent();
            // TargetViewId holds two view IDs separated by a semicolon, so this controller is
            // active for either detail view.
            TargetViewId = "LicenseFile_DetailView;ActivationParameters_DetailView";
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The template can still be null when the controller activates, so centering is
            // deferred until the frame is given one.
            if (Frame.Template == null)
            {
                Frame.TemplateChanged += new EventHandler(Frame_TemplateChanged);
            }
            else
            {
                CenterForm();
            }
        }
        void Frame_TemplateChanged(object sender, EventArgs e)
        {
            CenterForm();
        }
        void CenterForm()
        {
            Form form = Frame.Template as System.Windows.Forms.Form;
            form.WindowState = FormWindowState.Normal;
            form.StartPosition = FormStartPosition.CenterScreen;
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}

/*
 * Checks the license when the main window opens, and shows the license record in a modal dialog if
 * it is expired or unreadable. If the user cancels, or closes the dialog without accepting a valid
 * license, the application exits. Accepting re-runs the check and opens the dialog again when the
 * license is still invalid. The static AlreadyChecked flag limits this to the first main window in
 * the process.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Utils;
using System.Windows.Forms;
using OmegaLicensing.Utils;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Win;
using MilaRix;
using MilaRix.Models;
using OmegaLicensing.Models;
using MilaRix.Utils;

namespace OmegaLicensing.WindowControllers {
    public class LicenseExpiryWC : WindowController {
        /// <summary>
        /// Forces validation even when no license file is found. With no file present, the check
        /// throws inside the try block and ValidLicense reports invalid.
        /// </summary>
        public static bool ForceLicenseFile = false;
        private System.ComponentModel.IContainer components;
        public LicenseExpiryWC() {
            InitializeComponent();
            RegisterActions(components);
        }

        /// <summary>
        /// Set after the first check whatever its result, so later main windows skip it.
        /// </summary>
        public static bool AlreadyChecked = false;

        private bool ValidLicense()
        {
            var licenseFile = LicenseFileManager.GetCurrentLicenseFile();
            // When no license file exists and nothing forces the check, the license counts as
            // valid.
            if (licenseFile != null || ForceLicenseFile)
            {
                try
                {
                    var expDate = LicenseFileManager.GetValue("EXPIRYDATE");
                    DateTime expiryDate = (expDate == "" || expDate == null) ? DateTime.MinValue : Convert.ToDateTime(expDate);
                    bool isExpired = (expiryDate != DateTime.MinValue && expiryDate < DateTime.Now);
                    // A license with no file data and no expiry date is accepted for 60 days after
                    // creation. For example, one created 61 days ago counts as expired.
                    isExpired |= string.IsNullOrEmpty(licenseFile.FileData) && (expiryDate == DateTime.MinValue && licenseFile.CreatedDate.AddDays(60) < DateTime.Now);          // Gives 60 days to set the expiry date
                    // A creation date later than the current time counts as expired.
                    isExpired |= licenseFile.CreatedDate > DateTime.Now;
                    if (isExpired) return false;
                }
                catch
                {
                    // Any parse or read failure, such as an expiry string that Convert.ToDateTime
                    // cannot read in the current culture, counts as invalid.
                    return false;
                }
            }
            return true;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if(!AlreadyChecked)
                RequestLicenseFile();
            
        }

        private void RequestLicenseFile()
        {
            if (!ValidLicense())
            {
                using (IObjectSpace objectSpace = Application.CreateObjectSpace())
                {
                    DetailView dv = Application.CreateDetailView(objectSpace, ApplicationOptions.GetInstance<LicenseFile>(objectSpace));
                    DevExpress.ExpressApp.ShowViewParameters parameters = new DevExpress.ExpressApp.ShowViewParameters(dv);
                    parameters.TargetWindow = TargetWindow.NewModalWindow;
                    parameters.Context = TemplateContext.PopupWindow;
                    DialogController dc = new DialogController();
                    dc.Accepting += dc_Accepting;
                    dc.Cancelling += dc_Cancelling;
                    parameters.Controllers.Add(dc);
                    dv.Closed += view_Closed;
                    Application.ShowViewStrategy.ShowView(parameters, new ShowViewSource(Frame, null));
                }
            }
            AlreadyChecked = true;
        }

        // Closing the dialog without a valid licence ends the application.
        void view_Closed(object sender, EventArgs e)
        {
            if (!licenseAccepted)
                Application.Exit();
        }
        
        void dc_Cancelling(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Re-checks after the user's edits. When the license is still invalid, licenseAccepted
        /// stays false, another dialog is requested, and view_Closed exits the application when
        /// this view closes.
        /// </summary>
        void dc_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            if (ValidLicense())
                licenseAccepted = true;
            else
                RequestLicenseFile();
        }

        /// <summary>
        /// This per-instance field is set only by dc_Accepting and read by view_Closed to decide
        /// whether to exit.
        /// </summary>
        private bool licenseAccepted;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.TargetWindowType = DevExpress.ExpressApp.WindowType.Main;
        }
    }
}

/*
 * Checks the license once per run when the main window activates. If the license is invalid, the
 * license record opens in a modal detail view. If it is still invalid afterwards, a PromptExitApp
 * subscriber may end the run with an error; otherwise the view is shown again. AlreadyChecked is
 * static, so later main windows skip the check.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using OmegaLicensing.Models;
using DevExpress.Xpo;
using OmegaLicensing.Utils;
using DevExpress.ExpressApp.Utils;
using MilaRix;
using MilaRix.Models;
namespace OmegaLicensing.WindowControllers
{
    public delegate bool ExitAppEventHandler(object sender);
    public class LicenseExpiryWC : WindowController
    {
        private IContainer components;
        public static bool ForceLicenseFile = false;
        public static bool AlreadyChecked = false;
        public static event ExitAppEventHandler PromptExitApp;

        public LicenseExpiryWC()
        {
            InitializeComponent();
            RegisterActions(components);
        }
        private bool ValidLicense()
        {
            LicenseFile lf = LicenseFileManager.GetCurrentLicenseFile();
            // With no license record the application runs, unless ForceLicenseFile is set.
            if (lf == null && !ForceLicenseFile)
            {
                return true;
            }

            // With ForceLicenseFile set and no record, the reads below throw on the null record,
            // and the catch returns false.
            try
            {
                string exp = LicenseFileManager.GetValue(LicenseFileReader.KEYEXPIRYDATE);
                // An empty or null expiry means no expiry date. Text that can't be converted
                // throws, and the catch gives false.
                DateTime expireDate = (exp == "" || exp == null) ? DateTime.MinValue : Convert.ToDateTime(exp);

                bool invalid = expireDate != DateTime.MinValue;
                invalid = invalid && expireDate < DateTime.Now;

                // Grace period: a record with no FileData and no expiry passes while CreatedDate
                // plus 60 days is not yet past. A record created on day 0 fails once 60 full days
                // have gone.
                invalid = invalid || (string.IsNullOrEmpty(lf.FileData) && (expireDate == DateTime.MinValue && lf.CreatedDate.AddDays(60) < DateTime.Now));
                invalid = invalid || (lf.CreatedDate > DateTime.Now);



                return (invalid == false);
            }
            catch
            {
                return false;
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (!AlreadyChecked)
            {
                RequestLicenseFile();
            }
        }

        private void RequestLicenseFile()
        {
            if (!ValidLicense())
            {
                using (IObjectSpace objSpace = Application.CreateObjectSpace())
                {
                    DetailView detView = Application.CreateDetailView(objSpace, ApplicationOptions.GetInstance<LicenseFile>(objSpace));
                    ShowViewParameters svp = new ShowViewParameters(detView);
                    svp.TargetWindow = TargetWindow.NewModalWindow;
                    svp.Context = TemplateContext.View;

                    Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Frame, null));

                }
                if (!ValidLicense())
                {
                    // If a subscriber returns true, the run stops with the localized
                    // InvalidLicenseFile message. With no subscriber, or a false answer, the
                    // dialog repeats until the license passes.
                    if (PromptExitApp != null && PromptExitApp(this) == true)
                    {
                        throw new UserFriendlyException(CaptionHelper.GetLocalizedText("Exceptions", "InvalidLicenseFile"));
                    }

                    RequestLicenseFile();
                }
            }

            // An exception thrown above skips this line, so AlreadyChecked stays false.
            AlreadyChecked = true;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TargetWindowType = WindowType.Main;
        }




        #endregion
    }
}

/*
 * Runs a one-time licensing and activation pass when the main window of an online-configuration
 * application opens. Activate checks the license and records this machine's activation with the
 * configuration service. It keeps a local hash file so that activation is requested only once per
 * license, machine and version. If neither the local nor the online database ID is set, it shows a
 * modal dialog whose acceptance generates a database ID and registers it with the service. A
 * static flag shared by every instance keeps the pass to once per process.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using OmegaConfigurationServerUtils.Utils;
using OmegaLicensing.Auth;
using OmegaLicensing.Models;
using OmegaLicensing.Utils;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using OmegaConfigurationServerUtils.Interfaces;
using OmegaConfigurationServerUtils.Models;
using System.Windows.Forms;
using MilaRix;
using MilaRix.Models;
using MilaRix.Utils;

namespace OmegaLicensing.WindowControllers
{
    public class ActivationWC : WindowController {

        static ActivationWC()
        {
            // Starts false, so the first main-window activation in the process runs the check;
            // Activate sets it true when it finishes.
            activated = false;
        }
        private static bool activated;
        private System.ComponentModel.IContainer components;

        public ActivationWC() {
            InitializeComponent();
            // The controller attaches only to the main window, so the check runs when that window
            // opens rather than on every child window.
            TargetWindowType = WindowType.Main;
        }
        protected override void OnActivated() {
            base.OnActivated();
            Activate();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void Activate()
        {
            // When the application does not implement IOnlineConfigurationApplication, this
            // returns without setting the flag, so the check is tried again on the next
            // activation.
            if (activated || !(Application is IOnlineConfigurationApplication)) return;
            var file = LicenseFileManager.GetCurrentLicenseFile();

            if (AppHelper.LicensingManager.HasValidLicense())
            {
                var licenseId = LicenseFileManager.GetValue("ID");
                var companyName = LicenseFileManager.GetValue("COMPANYNAME");
                var machine = Environment.MachineName;
                using (IObjectSpace os = Application.CreateObjectSpace())
                {
                    var version = UpgradeVersionInfo.GetInstance(os);
                    var versionNumber = version.VersionNumber;
                    var appname = ((IOnlineConfigurationApplication)Application).GetAppName();
                    var siteid = ProgramConfigurationHelper.GetSiteID(appname);
                    //Create an activaion if it doesn't already exist in this computer
                    if (!HasActivationFile(file, versionNumber))
                    {
                        // The local file is written only after the service reports success, so a
                        // failed call is retried on the next launch.
                        if (ConfigurationServiceHelper.CreateActivation(siteid, companyName,machine,versionNumber))
                        {
                            CreateActivationFile(file, versionNumber);
                        }
                    }
                    // In development mode the database-ID handling below is skipped, but the flag
                    // is still set so the pass is not repeated.
                    if (ConfigurationServiceHelper.IsDevelopmentMode(siteid))
                    {
                        activated = true;
                        return;
                    }
                    //If database is configured then connect
                    var onlinedbid = ConfigurationServiceHelper.GetOnlineDatabaseID(siteid,UpgradeVersionInfo.GetInstance(os).DatabaseID);
                    // When both IDs are Guid.Empty, the activation dialog is shown. When only the
                    // local ID is empty but the service knows one, the else-branch warns about
                    // Test Mode. When the local ID is set, nothing more happens.
                    if (version.DatabaseID == Guid.Empty && onlinedbid == Guid.Empty)
                    {
                        //Show Activation Dialog
                        using (IObjectSpace view = Application.CreateObjectSpace())
                        {
                            DetailView dv = Application.CreateDetailView(view, view.CreateObject<ActivationParameters>());
                            DevExpress.ExpressApp.ShowViewParameters parameters = new DevExpress.ExpressApp.ShowViewParameters(dv);
                            parameters.TargetWindow = TargetWindow.NewModalWindow;
                            parameters.Context = TemplateContext.PopupWindow;
                            // Acceptance is handled by DialogController_Accepting, which reads the
                            // Activate checkbox of the ActivationParameters object shown in the
                            // view.
                            DialogController dc = new DialogController();
                            dc.Accepting += DialogController_Accepting;
                            parameters.Controllers.Add(dc);
                            Application.ShowViewStrategy.ShowView(parameters, new ShowViewSource(Frame, null));
                        }
                    }
                    else if(version.DatabaseID==Guid.Empty) {  // the assumtion is that the user forgot to activate the online data base that he is trying to get data from
                        (Application as WinApplication).GetUserChoice("You are currently in Test Mode - You are not connecting to the live database.", MessageBoxButtons.OK);
                    }
                }
            }
            else
            {
                (Application as WinApplication).GetUserChoice("You are currently in Demo Mode - Contact Zalsato Software to get a license.", MessageBoxButtons.OK);
            }
            
            // Reached after both the licensed and the demo paths, so neither message is shown
            // twice in one process.
            activated = true;
        }

        private void DialogController_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            // Nothing happens unless the user ticked Activate; accepting with it unticked only
            // closes the dialog.
            if ((e.AcceptActionArgs.CurrentObject as ActivationParameters).Activate)
            {
                using (IObjectSpace os = Application.CreateObjectSpace())
                {
                    var version = UpgradeVersionInfo.GetInstance(os);
                    // The new ID is committed before the service call. If ActivateDatabase returns
                    // false, it is reset to Guid.Empty and committed again, so the local record
                    // never keeps an ID that the service did not accept.
                    var dbid = Guid.NewGuid();
                    version.DatabaseID = dbid;
                    version.Save();
                    os.CommitChanges();
                    var appname = ((IOnlineConfigurationApplication)Application).GetAppName();
                    var siteid = ProgramConfigurationHelper.GetSiteID(appname);
                    if (!ConfigurationServiceHelper.ActivateDatabase(siteid, dbid))
                    {
                        version.DatabaseID = Guid.Empty;
                        os.CommitChanges();
                    }
                }
            }
        }

        private static String GetFilePath()
        {
            // Builds a path such as LocalApplicationData\Activations\<ProductName>.act. The
            // Replace collapses doubled backslashes left by the folder path or product name.
            var filepath = string.Format("{0}\\Activations\\{1}.act",Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),System.Windows.Forms.Application.ProductName).Replace(@"\\",@"\");
            return filepath;
        }
        private static bool HasActivationFile(LicenseFile file, string version)
        {
            if (File.Exists(GetFilePath()))
            {
                // The hash input is the license ID, machine name and version joined with a fixed
                // suffix. For example, ID "42", machine "PC1" and version "3.1" hash "42PC13.1"
                // followed by that suffix. The file content must match exactly after trimming.
                var hash = MD5Hashing.GetMd5Sum(String.Format("{0}{1}{2}ZALSATO", LicenseFileManager.GetValue("ID"), Environment.MachineName, version));
                string line=null;
                using (StreamReader sr = new StreamReader(GetFilePath()))
                {
                    line = sr.ReadToEnd().Trim();
                }
                return line==hash;
            }
            return false;
        }

        private void CreateActivationFile(LicenseFile file, string version)
        {
            // The Activations folder may not exist on a first run, so it is created before the
            // StreamWriter opens the file.
            if (!Directory.Exists(Path.GetDirectoryName(GetFilePath())))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(GetFilePath()));
            }
            using (var sw = new StreamWriter(GetFilePath()))
            {
                var hash = MD5Hashing.GetMd5Sum(String.Format("{0}{1}{2}ZALSATO",LicenseFileManager.GetValue("ID"),Environment.MachineName,version));
                // WriteLine appends a newline, which is why HasActivationFile trims before it
                // compares.
                sw.WriteLine(hash);
            }
            
        }
        /// <summary>
        /// Builds the same ActivationParameters detail view for a popup action and attaches the
        /// same Accepting handler as the dialog in Activate.
        /// </summary>
        void actionActivateDatabase_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace();
            ActivationParameters persistentCritParams = objectSpace.CreateObject<ActivationParameters>();
            e.View = Application.CreateDetailView(objectSpace, persistentCritParams);
            e.DialogController.Accepting += DialogController_Accepting;
        }
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
    /// <summary>
    /// This in-memory object is not stored and only carries the dialog's checkbox. SetPropertyValue
    /// raises change notification so the view reflects edits.
    /// </summary>
    [NonPersistent]
    public class ActivationParameters : BaseObject
    {
        public ActivationParameters(Session session) : base(session) { }
        public ActivationParameters() { }

        private bool _Activate;

        public bool Activate
        {
            get { return _Activate; }
            set { SetPropertyValue("Activate", ref _Activate, value); }
        }
    }
}

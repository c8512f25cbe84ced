/*
 * Ties this module to the application's logon and logoff. Logon starts the window lockout
 * controller. For an OmegaUser it may also refuse a Remote Desktop session and works out whether
 * layout customization is disabled. Logoff stops the lockout controller. The handlers are attached
 * in Setup, so they only fire for logons that happen after Setup has run.
 */
using System;
using System.Windows.Forms;

using System.ComponentModel;

using DevExpress.Utils;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Security;
using DevExpress.XtraEditors;

using OmegaSecurity.Models;
using OmegaSecurity.Utils;

namespace OmegaSecurity.Win
{
	public sealed class OmegaSecurityWin : ModuleBase 
    {
        private IContainer components;

        public OmegaSecurityWin()
		{
			InitializeComponent();
        }
        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            application.LoggedOn += new EventHandler<LogonEventArgs>(application_LoggedOn);
            application.LoggedOff += new EventHandler<EventArgs>(application_LoggedOff);
        }
        private void application_LoggedOff(object sender, EventArgs e)
        {
            WindowLockoutController.Instance.Stop();
        }
        private void application_LoggedOn(object sender, LogonEventArgs e)
        {
            WindowLockoutController.Instance.Start();
            // Users of any other type skip both the remote check and the customization flag, so
            // DisableCustomizationVC keeps whatever flag it already had.
            if (Application.Security.User is OmegaUser)
            {
                // Prevent remote connections
                if (!((OmegaUser)Application.Security.User).AllowRemoteConnections)
                {
                    // TerminalServerSession is true when the process runs inside a Remote Desktop
                    // session. Only then is a user without AllowRemoteConnections warned and the
                    // application asked to exit.
                    if (SystemInformation.TerminalServerSession)
                    {
                        // The warning text comes from the localized "Messages" group, and the box
                        // is shown before Exit is called.
                        XtraMessageBox.Show(CaptionHelper.GetLocalizedText("Messages", "RemoteConnectionRejection"), "",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        Application.Exit();
                    }
                }
                // Disable User feature
                OmegaSecurity.Win.ViewControllers.DisableCustomizationVC.SetDisabled();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
        }
    }
}

/*
 * Registers two configuration options and hooks the application so that user model differences are
 * kept by UserStore and the current user's LastLogoff time is recorded when logging off. The
 * handlers are attached in Setup so they are in place before the application raises either event.
 * ConditionalAppearanceModule is declared as a required module.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using OmegaSecurity.Components;
using OmegaSecurity.Models;
using MilaRix;
using MilaRix.Utils;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;

namespace OmegaSecurity{
    // For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.ModuleBase.
    public sealed partial class OmegaSecurityModule : DevExpress.ExpressApp.ModuleBase {
        public OmegaSecurityModule() {
            InitializeComponent();
            ConfigManager.RegisterOption("UseRemoteAuthentication", false, true);
            ConfigManager.RegisterOption("LogoffOnExit", false, true);
        }
        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            application.CreateCustomUserModelDifferenceStore += Application_CreateCustomUserModelDifferenceStore;
            application.LoggingOff += application_LoggingOff;
        }

        void application_LoggingOff(object sender, LoggingOffEventArgs e)
        {
            // Get the current user
            using (IObjectSpace space = Application.CreateObjectSpace())
            {
                // The current user is loaded into a fresh space by Oid; users that are missing or
                // not OmegaUser are left unchanged.
                var user = space.FindObject<SecuritySystemUser>(new BinaryOperator("Oid", SecuritySystem.CurrentUserId));
                if (user != null && user is OmegaUser)
                {
                    (user as OmegaUser).LastLogoff = DateTime.Now;
                    space.CommitChanges();
                }
            }
        }

        private void Application_CreateCustomUserModelDifferenceStore(object sender, CreateCustomModelDifferenceStoreEventArgs e) {
            // The store is also kept in AppHelper.UserDiffs, and Handled = true makes the
            // application use it in place of its default store.
            e.Store = new UserStore(AppHelper.Application);
            AppHelper.UserDiffs = e.Store;
            e.Handled = true;
        }
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule));
        }
    }
}

/*
 * Wires licensing into the application. The constructor installs LicenseFileManager as the
 * licensing manager held by AppHelper, and Setup asks DeleteActionVC to remove deletion for
 * LicenseFile. RequiredEntries declares which license keys the module needs and the type of each
 * value. The key names are LicenseFileReader's constants, so they match the keys GetKeyValuePairs
 * returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Utils;
using MilaRix;
using MilaRix.Interfaces;
using OmegaFramework.Module.ViewControllers;
using OmegaLicensing.Models;

namespace OmegaLicensing
{
    // For more typical usage scenarios, be sure to check out http://devexpress.com/xaf.
    public sealed class OmegaLicensingModule : ModuleBase, IRequireLicenseEntries
    {
        private IContainer components;

        public OmegaLicensingModule()
        {
            InitializeComponent();
            AppHelper.LicensingManager = new Utils.LicenseFileManager();

        }
        public override void Setup(DevExpress.ExpressApp.XafApplication application)
        {
            base.Setup(application);
            DeleteActionVC.RemoveDeleteFromType(typeof(OmegaLicensing.Models.LicenseFile));


        }

        #region IRequireLicenseEntries Members

        public List<LicenseEntryDetails> RequiredEntries()
        {
            #region FOR  LICENSING
            List<LicenseEntryDetails> details = new List<LicenseEntryDetails>();
            // The expiry date is declared as DateTime, and LicenseExpiryWC converts it with
            // Convert.ToDateTime. The stored text must therefore be in a form that conversion
            // accepts, or the license check fails.
            details.Add(new LicenseEntryDetails() { Name = Utils.LicenseFileReader.KEYCOMPANYNAME, ValueType = typeof(string) });
            details.Add(new LicenseEntryDetails() { Name = Utils.LicenseFileReader.KEYEXPIRYDATE, ValueType = typeof(DateTime) });
            details.Add(new LicenseEntryDetails() { Name = Utils.LicenseFileReader.KEYLICENSEFILEID, ValueType = typeof(string) });
            #endregion


            return details;
        }

        #endregion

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
        }
    }
}

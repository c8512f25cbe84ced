/*
 * Registers this module with the application framework. The constructor sets the embedded
 * model-differences resource and registers the SQLBackupConnectionTimeout option with 120 as its
 * value. It adds the conditional appearance and wizard modules as required dependencies and
 * exports the two import validation result types to the application model. RequiredEntries tells
 * the licensing layer that one entry, named by KEYBACKUPLICENSE, holds a DateTime value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Validation;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo.Metadata;

namespace DorriTia {
    [ToolboxItemFilter("Xaf.Platform.Win")]
    public sealed class DorriTiaModule : ModuleBase, MilaRix.Interfaces.IRequireLicenseEntries 
    {
        /// <summary>
        /// Public static and not readonly, so any code can reassign it; RequiredEntries reads it on
        /// each call, so the entry name follows whatever value it holds at that moment.
        /// </summary>
        public static string KEYBACKUPLICENSE = "BACKUPSERVICE";
        private IContainer components;
        public DorriTiaModule() {
            InitializeComponent();
            ModelDifferenceResourceName = "DorriTia.Model.DesignedDiffs";
            MilaRix.Utils.ConfigManager.RegisterOption("SQLBackupConnectionTimeout", 120, false);
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule));
            this.AdditionalExportedTypes.Add(typeof(Utils.ImportValidationResult));
            this.AdditionalExportedTypes.Add(typeof(Utils.ImportValidationResultSet));

        }

        /// <summary>
        /// Builds a new list on every call, holding a single entry whose value is expected to be a
        /// DateTime.
        /// </summary>
        public List<MilaRix.Interfaces.LicenseEntryDetails> RequiredEntries()
        {
            List<MilaRix.Interfaces.LicenseEntryDetails> entries = new List<MilaRix.Interfaces.LicenseEntryDetails>();
            entries.Add(new MilaRix.Interfaces.LicenseEntryDetails(){ Name = DorriTiaModule.KEYBACKUPLICENSE,  ValueType = typeof(DateTime)});
            return entries;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called first in the constructor, so the wizard module is the first required module type
        /// this class adds.
        /// </summary>
        private void InitializeComponent()
        {
            this.RequiredModuleTypes.Add(typeof(OmegaWizard.Win.OmegaWizardWin));
        }
    }
}

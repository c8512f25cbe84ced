using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using MilaRix.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Updating;
using DALMERO.Module.Updates;

namespace DALMERO.Module
{
    public sealed class VeldeLorModule : ModuleBase, MilaRix.Interfaces.UpdateScripting.IUpdateScriptProvider
    {
        private IContainer components;

        public VeldeLorModule()
        {
            InitializeComponent();
            AutomaticUpdateScriptManager.RegisterUpdateScriptProvider(this);
        }

        protected override IEnumerable<Type> GetDeclaredExportedTypes()
        {
            List<Type> types = base.GetDeclaredExportedTypes().ToList<Type>();
            CheckType(ref types, typeof(DALMERO.Module.Models.Activities.Outreach));
            CheckType(ref types, typeof(DALMERO.Module.Models.Activities.VolunteerTime));
            CheckType(ref types, typeof(DALMERO.Module.ViewControllers.HUDParameters));
            CheckType(ref types, typeof(LorveRel.Module.BusinessObjects.QueryComparison));
            CheckType(ref types, typeof(LorveRel.Module.BusinessObjects.SpreadsheetReport));
            CheckType(ref types, typeof(DALMERO.Module.Models.Activities.TrainingTime));

            return types;
        }
        
        /// <summary>
        /// Adds the given type to the collection of types, but only if it isn't already in the collection.
        /// </summary>
        private void CheckType(ref List<Type> list, Type typeToCheck)
        {
            if (!list.Contains(typeToCheck))
            {
                list.Add(typeToCheck);
            }
        }
        
        public override void Setup(DevExpress.ExpressApp.XafApplication application)
        {
            base.Setup(application);
        }

        public IList<MilaRix.Interfaces.UpdateScripting.IUpdateScript> GetUpdateScripts(DateTime lastupdate)
        {
            return new List<MilaRix.Interfaces.UpdateScripting.IUpdateScript>() 
            { 
                new UpdateRoleToStaffRoleCodePostUpdate(),
                new CallReasonPostUpdateFix(),
                new CallReferralDestinationUpdateFix(),
                new SoftwareUpdatePermissionsUpdateFix(),
                new UpdateStaffMemberToActivityPostUpdate()
            };
        }

        public IList<MilaRix.Interfaces.UpdateScripting.IUpdateScript> GetPreUpdateScripts(DateTime lastupdate)
        {
            return new List<MilaRix.Interfaces.UpdateScripting.IUpdateScript>()
            {
                new UpdateRoleToStaffRoleCodePreUpdate(),
                new UpdateSurveyNameSize(),
                new UpdateSessionTopicListSize(),
                new UpdateStaffFullName(),
                new UpdateGenericPersonFullName()
            };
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
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.DataDriven.DataDrivenFieldSet));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.AdditionalInfoFieldSet));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.Field));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldDetails));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldSet));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldSetCategory));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldBoolean));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldCaption));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldDateTime));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldDecimal));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldDropDown));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldDropDownResponseOption));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldLongText));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldInteger));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldLikert));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldSets.FieldWrapper));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.FieldShortcuts.FieldShortcut));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.Response));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseSet));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseBoolean));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseCaption));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseDateTime));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseDecimal));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseDropDown));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseInteger));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseLikert));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseText));
            this.AdditionalExportedTypes.Add(typeof(LandaTec.Module.Models.ResponseSets.ResponseTypes.ResponseTextLong));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.AuditTrailModels.AuditTrailObjectDetails));
            this.AdditionalExportedTypes.Add(typeof(OmegaDuplicateObjectWin.Models.DuplicateWatcher));
            this.AdditionalExportedTypes.Add(typeof(OmegaContact.Module.Models.EmailSettings));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.EmailTemplate));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.FilteringCriterion));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.LongStringTemplate));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.QuickChartCodes));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.RecylingBin.RecycledObject));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.RecylingBin.RecycledObjectManyToMany));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.Reports.CategorizedReport));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.ControlledNote));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.CustomFieldsEditor));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.Reports.ReportCategory));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.Reports.SubReport));
            this.AdditionalExportedTypes.Add(typeof(OmegaFramework.Module.Models.URLSearchProvider));
            this.AdditionalExportedTypes.Add(typeof(OmegaLicensing.Models.LicenseFile));
            this.AdditionalExportedTypes.Add(typeof(OmegaScheduler.Models.OmegaEvent));
            this.AdditionalExportedTypes.Add(typeof(OmegaScheduler.Models.EventType));
            this.AdditionalExportedTypes.Add(typeof(OmegaScheduler.Models.OmegaResource));
            this.AdditionalExportedTypes.Add(typeof(OmegaScheduler.Models.UserSchedulerPreferences));
            this.AdditionalExportedTypes.Add(typeof(OmegaSecurity.Models.OmegaUser));
            this.AdditionalExportedTypes.Add(typeof(OmegaSecurity.Models.AppliedModelDiffs));
            this.AdditionalExportedTypes.Add(typeof(OmegaSecurity.Models.OmegaRole));
            this.AdditionalExportedTypes.Add(typeof(OmegaSecurity.Models.OmegaSecurityOptions));
            this.AdditionalExportedTypes.Add(typeof(OmegaSecurity.Models.OmegaUserAppliedModelDiffs));
            this.AdditionalExportedTypes.Add(typeof(OmegaSecurity.Models.PasswordHistory));
            this.AdditionalExportedTypes.Add(typeof(OmegaSecurity.Models.XmlStore));
            this.AdditionalExportedTypes.Add(typeof(OmegaSecurity.Models.XmlUser));
            this.AdditionalExportedTypes.Add(typeof(MilaRix.Models.ApplicationOptions));
            this.AdditionalExportedTypes.Add(typeof(MilaRix.Models.ApplicationOptionsWrapper));
            this.AdditionalExportedTypes.Add(typeof(MilaRix.Models.AutomaticUpdateScript));
            this.AdditionalExportedTypes.Add(typeof(MilaRix.Models.ConfigurationOptionsPersistent));
            this.AdditionalExportedTypes.Add(typeof(MilaRix.Models.FormCustomization));
            this.AdditionalExportedTypes.Add(typeof(MilaRix.Models.FormType));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.SystemModule.SystemModule));
            this.RequiredModuleTypes.Add(typeof(OmegaAddresses.OmegaAddressesModule));
            this.RequiredModuleTypes.Add(typeof(OmegaDrawing.OmegaDrawingModule));
            this.RequiredModuleTypes.Add(typeof(LandaTec.Module.LandaTecModule));
            this.RequiredModuleTypes.Add(typeof(OmegaPhones.OmegaPhonesModule));
            this.RequiredModuleTypes.Add(typeof(OmegaScheduler.OmegaSchedulerModule));
            this.RequiredModuleTypes.Add(typeof(OmegaSecurity.OmegaSecurityModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.AuditTrail.AuditTrailModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Objects.BusinessClassLibraryCustomizationModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ConditionalAppearance.ConditionalAppearanceModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Validation.ValidationModule));
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.CloneObject.CloneObjectModule));
        }
    }
}

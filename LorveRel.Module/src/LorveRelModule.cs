/*
 * Defines the XAF module that ties the analytics parts together. It declares module dependencies,
 * registers itself as the provider of update scripts, adds analysis options to the application
 * model and supplies the database updater. After logon it loads the start, end and blackout dates
 * into the shared CustomCriteriaParametersHelper. When the model holds no start date, it computes
 * defaults instead. It then subscribes to OnChanged, so later date changes are written back to the
 * model and saved. The date criteria functions read from that same singleton.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.PivotChart;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Controllers;
using LorveRel.Module.CriteriaFunctions;
using LorveRel.Module.DatabaseUpdate;
using LorveRel.Module.Interfaces;
using LorveRel.Module.Utils;
using MilaRix.Interfaces.UpdateScripting;
using MilaRix.Utils;

namespace LorveRel.Module
{
    [ToolboxItemFilter("Xaf.Platform.Win"), ToolboxTabName(XafAssemblyInfo.DXTabXpo)]
    public sealed partial class LorveRelModule : ModuleBase, IUpdateScriptProvider
    {
        #region Public Constructors

        public LorveRelModule()
        {
            this.InitializeComponent();
            //initializing module dependencies
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.PivotChart.PivotChartModuleBase));
            this.RequiredModuleTypes.Add(typeof(ConditionalAppearanceModule));

            // This is a static member, so the setting holds for the whole process, not only for
            // this module instance.
            QueryResultFunction.CalculateValues = true;

            // Registers this instance as the source of the scripts returned by GetPreUpdateScripts
            // and GetUpdateScripts below.
            AutomaticUpdateScriptManager.RegisterUpdateScriptProvider(this);
        }

        #endregion Public Constructors

        #region Public Methods

        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            // The Options node gains IModelAnalysisOptions here, and the casts in
            // application_LoggedOn and CustomCriteriaParametersHelper_OnChanged depend on it.
            extenders.Add<IModelOptions, IModelAnalysisOptions>();
            base.ExtendModelInterfaces(extenders);
        }

        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            ModuleUpdater updater = new Updater(objectSpace, versionFromDB);

            return new ModuleUpdater[] { updater };
        }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            // Dates are loaded only once the user has logged on; see application_LoggedOn.
            application.LoggedOn += application_LoggedOn;
        }

        #endregion Public Methods

        #region Private Methods

        private void application_LoggedOn(object sender, LogonEventArgs e)
        {
            IModelAnalysisOptions model = this.Application.Model.Options as IModelAnalysisOptions;
            // MinValue means no start date has been saved. Take any day in month M of year Y.
            // Start becomes the first of month M-1, end becomes the last tick of that month, and
            // blackout becomes 1 January of Y-1. In January, AddMonths(-1) rolls back to December
            // of Y-1.
            if (model.StartDate == DateTime.MinValue)
            {
                CustomCriteriaParametersHelper.Instance.StartDate = (new DateTime(DateTime.Today.Year,
                    DateTime.Today.Month, 1)).AddMonths(-1);
                // This value has a time part, so the EndDate setter keeps it as is rather than
                // moving it to the end of the day.
                CustomCriteriaParametersHelper.Instance.EndDate = CustomCriteriaParametersHelper.Instance.StartDate.AddMonths(1).AddTicks(-1);
                CustomCriteriaParametersHelper.Instance.BlackoutDate = new DateTime(DateTime.Today.Year, 1, 1).AddYears(-1);
            }
            else
            {
                CustomCriteriaParametersHelper.Instance.StartDate = model.StartDate;
                // If the saved end is a bare date at midnight, the setter stretches it to the last
                // tick of that day.
                CustomCriteriaParametersHelper.Instance.EndDate = model.EndDate;
                CustomCriteriaParametersHelper.Instance.BlackoutDate = model.BlackoutDate;
            }

            // Subscribing only after the three assignments keeps those initial loads from being
            // written straight back to the model.
            CustomCriteriaParametersHelper.OnChanged += CustomCriteriaParametersHelper_OnChanged;
        }

        private void CustomCriteriaParametersHelper_OnChanged(object sender, EventArgs e)
        {
            IModelAnalysisOptions model = this.Application.Model.Options as IModelAnalysisOptions;
            model.StartDate = CustomCriteriaParametersHelper.Instance.StartDate;
            model.EndDate = CustomCriteriaParametersHelper.Instance.EndDate;
            model.BlackoutDate = CustomCriteriaParametersHelper.Instance.BlackoutDate;

            // This runs once per single date change, because each setter in
            // CustomCriteriaParametersHelper raises OnChanged; all three dates are copied each
            // time.
            this.Application.SaveModelChanges();
        }

        #endregion Private Methods

        #region IUpdateScriptProvider Members

        public IList<IUpdateScript> GetPreUpdateScripts(DateTime lastupdate)
        {
            // No scripts run before the main update.
            return new List<IUpdateScript>();
        }

        public IList<IUpdateScript> GetUpdateScripts(DateTime lastupdate)
        {
            // The script is returned whatever lastupdate is.
            return new List<IUpdateScript>()
            {
                new GlobalIDOnReportItemsScriptUpdate()
            };
        }

        #endregion IUpdateScriptProvider Members
    }
}

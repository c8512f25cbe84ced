/*
 * Declares the Windows Forms module of the application. Its constructor and InitializeComponent
 * make the framework load the shared LorveRel module, the Windows system module and the pivot
 * chart Windows module alongside it. It adds no database update steps and keeps the base setup
 * unchanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.PivotChart;
using DevExpress.ExpressApp.PivotChart.Win;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Win.SystemModule;

namespace LorveRel.Module.Win {
    [ToolboxItemFilter("Xaf.Platform.Win")]
    public sealed class LorveRelWindowsFormsModule : ModuleBase {
        private IContainer components;

        public LorveRelWindowsFormsModule() {
            InitializeComponent();			
            RequiredModuleTypes.Add(typeof(PivotChartWindowsFormsModule));
        }
        /// <summary>
        /// Returns the framework's empty updater set, so this module contributes no schema or data
        /// update steps whatever version the database reports.
        /// </summary>
        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, System.Version versionFromDB) {
            return ModuleUpdater.EmptyModuleUpdaters;
        }
        public override void Setup(XafApplication application) {
            base.Setup(application);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.RequiredModuleTypes.Add(typeof(LorveRelModule));
            this.RequiredModuleTypes.Add(typeof(SystemWindowsFormsModule));
        }
    }
}

/*
 * Adds the query result and query pivot grid controls to the report designer toolbox and provides
 * an action that refreshes the query definition data stored in saved reports. While the controller
 * is active, it listens for the report service controller's design-form event. For each design
 * form it hooks the report's DesignerLoaded event, which registers both controls under an
 * Analytics category. The update action loads each selected report into a separate object space,
 * lets every query control refresh its definition data from that space, and saves the report back.
 * It then commits that space and, last, the view's own object space.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Reports.Win;
using System.Drawing.Design;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.BaseImpl;
using LorveRel.Module.Win.Reporting;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraReports.UI;
using DevExpress.Persistent.Base.General;

namespace LorveRel.Module.Win.Controllers {
    public class ReportToolboxVC : ViewController {
        private IContainer components;
        private SimpleAction actionUpdateQueryDefinitions;
        public ReportToolboxVC() {
            InitializeComponent();
            RegisterActions(components);
            
            // Active only for views of objects that implement IReportData.
            TargetObjectType = typeof(IReportData);
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Paired with the unsubscription in OnDeactivated, so the handler is attached once per
            // activation.
            Frame.GetController<WinReportServiceController>().DesignFormCreated += ReportToolboxVC_DesignFormCreated;
        }
        private void ReportToolboxVC_DesignFormCreated(object sender, DesignFormEventArgs e) {
            // The toolbox service is taken from the designer host, so registration waits until the
            // designer has loaded.
            e.Report.DesignerLoaded += Report_DesignerLoaded;
        }
        private void Report_DesignerLoaded(object sender, DesignerLoadedEventArgs e) {
            IToolboxService toolboxService = (IToolboxService)e.DesignerHost.GetService(typeof(IToolboxService));
            toolboxService.AddToolboxItem(new ToolboxItem(typeof(XRQueryResult)) { DisplayName = "Query Result" }, "Analytics");
            toolboxService.AddToolboxItem(new ToolboxItem(typeof(XRQueryPivotGrid)) { DisplayName = "Query Pivot Grid" }, "Analytics");
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            Frame.GetController<WinReportServiceController>().DesignFormCreated -= ReportToolboxVC_DesignFormCreated;
            base.OnDeactivated();
        }

        private void actionUpdateQueryDefinitions_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // Definitions are read through this separate object space, which is committed and
            // disposed when the using block ends.
            using (var os = Application.CreateObjectSpace()) {
                foreach (IReportData data in View.SelectedObjects) {
                    XtraReport report = data.LoadReport(os);
                    foreach (XRQueryResult qResult in report.AllControls<XRQueryResult>()) {
                        qResult.UpdateQueryDefinitionInfo(os);
                    }
                    foreach (XRQueryPivotGrid pGrid in report.AllControls<XRQueryPivotGrid>()) {
                        pGrid.UpdateQueryDefinitionInfo(os);
                    }
                    // The report data objects come from the view's selection, so the view's object
                    // space is committed after this loop as well.
                    data.SaveReport(report);
                }
                os.CommitChanges();
            }
            View.ObjectSpace.CommitChanges();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionUpdateQueryDefinitions = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionUpdateQueryDefinitions
            // 
            this.actionUpdateQueryDefinitions.Caption = "Update Query Definitions";
            this.actionUpdateQueryDefinitions.Category = "RecordEdit";
            this.actionUpdateQueryDefinitions.ConfirmationMessage = "Are you sure you want to update the Query Definitions in the selected reports?";
            this.actionUpdateQueryDefinitions.Id = "actionUpdateQueryDefinitions";
            this.actionUpdateQueryDefinitions.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.actionUpdateQueryDefinitions.ToolTip = null;
            this.actionUpdateQueryDefinitions.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionUpdateQueryDefinitions_Execute);

        }

        #endregion
    }
}

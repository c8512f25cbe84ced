/*
 * Registers the scheduler module with XAF and, while the application model is built, adds the
 * IModelCalendarSettings members to every list view node. Its components container is disposed
 * with the module; InitializeComponent puts nothing in it.
 */
using System.ComponentModel;
using DevExpress.Persistent.Base.ExceptionHandling;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Updating;
using DevExpress.XtraScheduler;
using DevExpress.Persistent.Base;
using OmegaScheduler.Interfaces;
using DevExpress.ExpressApp;

namespace OmegaScheduler {
    public sealed class OmegaSchedulerModule : ModuleBase {
        private IContainer components;
        public OmegaSchedulerModule() {
            InitializeComponent();
        }
        public override void ExtendModelInterfaces(DevExpress.ExpressApp.Model.ModelInterfaceExtenders extenders) {
            // After this, every list view in the model editor shows a CalendarSettings category.
            extenders.Add<IModelListView, IModelCalendarSettings>();
            base.ExtendModelInterfaces(extenders);
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
        }
    }
}

using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Scheduler;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.Xpo;
using DALMERO.Module.Models.Calls;
using DevExpress.XtraScheduler;
using DevExpress.ExpressApp.Scheduler.Win.ListEditors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.ViewVariantsModule;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Staffing;
using MilaRix.Models;
using DALMERO.Module.Models.Options;

namespace DALMERO.Module.Win.ViewControllers
{
    /// <summary>
    /// Targets list views only; it registers no handlers or actions.
    /// </summary>
    public class LimitSchedulerItemsVC : ViewController<ListView>
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of this controller
        /// </summary>
        public LimitSchedulerItemsVC()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
        }
        #region Methods

       
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

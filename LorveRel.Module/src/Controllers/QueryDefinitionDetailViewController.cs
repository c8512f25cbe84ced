/*
 * Keeps the pivot analysis bound to whichever QueryDefinition a detail view shows. Once the view's
 * controls exist, and again each time its current object changes, it drives the
 * AnalysisDataBindController in the same frame through an unbind-then-bind cycle. The change
 * handler is attached when the controls are created and detached on deactivation.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.PivotChart;

namespace LorveRel.Module.Controllers {
    public class QueryDefinitionDetailViewController : ViewController {
        private System.ComponentModel.IContainer components;

        public QueryDefinitionDetailViewController() {
            InitializeComponent();
            RegisterActions(components);
            TargetViewType = ViewType.DetailView;
            TargetObjectType = typeof(LorveRel.Module.BusinessObjects.QueryDefinition);
        }

        protected override void OnActivated() {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            BindData();
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
            
        }

        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            BindData();
        }

        protected override void OnDeactivated() {
            View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);
            base.OnDeactivated();
        }

        private void BindData()
        {
            var c = Frame.GetController<AnalysisDataBindController>();
            // Unbinding runs before binding so the previous object's data is released first. Each
            // action runs only when it is both enabled and active, so either step can be skipped
            // without error.
            if (c.UnbindDataAction.Enabled && c.UnbindDataAction.Active)
            {
                c.UnbindDataAction.DoExecute();
            }
            if (c.BindDataAction.Enabled && c.BindDataAction.Active)
            {
                c.BindDataAction.DoExecute();
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}

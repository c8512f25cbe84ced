/*
 * Offers a single-choice action on QueryResult views that runs a chosen QueryDefinition against
 * the selected results and then refreshes the result display. The choice list is rebuilt when the
 * view's controls are created and each time the current object changes. If the view's object space
 * belongs to a detail view showing a QueryDefinition, that definition is the only choice.
 * Otherwise the choices are the current result's non-null definitions, sorted by name. Executing
 * the action finds the definition by the Oid stored in the chosen item, recalculates each selected
 * result and passes the definition to the "Self" editor if one is found.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Win.Editors;
using ListView = DevExpress.ExpressApp.ListView;

namespace LorveRel.Module.Win.Controllers {
    public class QueryResultsVC : ViewController {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction actionRunQueryResult;

		public QueryResultsVC() {
			InitializeComponent();
			RegisterActions(components);

            // Limits the controller to views whose object type is QueryResult.
            TargetObjectType = typeof(QueryResult);
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            PopulateDefinitionList();
            // The handler is removed again in OnDeactivated, so the choice list follows record
            // navigation only while the controller is active.
            View.CurrentObjectChanged += View_CurrentObjectChanged;
        }
        protected override void OnDeactivated() {
            View.CurrentObjectChanged -= View_CurrentObjectChanged;
            base.OnDeactivated();
        }
        private void View_CurrentObjectChanged(object sender, EventArgs e) {
            PopulateDefinitionList();
        }
        private void PopulateDefinitionList() {
            // Clearing first keeps choices from the previously shown object from remaining next to
            // the new ones.
            this.actionRunQueryResult.Items.Clear();
            // When the results view is nested in a QueryDefinition detail view, only that owning
            // definition is offered. For example, results shown inside the definition named Sales
            // give the single choice Sales.
            if(this.ObjectSpace != null && this.ObjectSpace.Owner != null && this.ObjectSpace.Owner is DetailView && (this.ObjectSpace.Owner as DetailView).CurrentObject != null && (this.ObjectSpace.Owner as DetailView).CurrentObject is QueryDefinition) {
                QueryDefinition definition = (this.ObjectSpace.Owner as DetailView).CurrentObject as QueryDefinition;
                // The Oid is stored as item data so that Execute can reload the definition by key.
                this.actionRunQueryResult.Items.Add(new DevExpress.ExpressApp.Actions.ChoiceActionItem(definition.Name, definition.Oid));
            }
            else {
                QueryResult result = View.CurrentObject as QueryResult;
                if (result != null) {
                    foreach (QueryDefinition def in result.QueryDefinitions.Where(x => x != null).OrderBy(x => x.Name)) {
                        this.actionRunQueryResult.Items.Add(new DevExpress.ExpressApp.Actions.ChoiceActionItem(def.Name, def.Oid));
                    }

                }
            }
        }
        private void actionRunQueryResult_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            // Loads the definition into this view's object space by the Oid stored in the chosen
            // item.
            QueryDefinition definition = View.ObjectSpace.GetObjectByKey<QueryDefinition>(e.SelectedChoiceActionItem.Data);
            // If the key lookup finds nothing, the owning detail view's current definition is
            // used.
            if (definition == null && (this.ObjectSpace.Owner as DetailView).CurrentObject is QueryDefinition) {
                definition = (this.ObjectSpace.Owner as DetailView).CurrentObject as QueryDefinition;
            }
            // Each selected result is recalculated with the same definition, so a multi-row
            // selection runs one query across all the rows.
            foreach (QueryResult result in View.SelectedObjects) {
                result.CalculateResult(definition);
            }
            // The display editor has the item id "Self". A detail view is searched directly, and a
            // master-detail list view is searched through its edit view. In any other case no
            // editor is refreshed.
            QueryResultViewPropertyEditor viewEditor = null;
            if (View is DetailView) {
                viewEditor = (View as DetailView).FindItem("Self") as QueryResultViewPropertyEditor;
            }
            else if (View is ListView && (View.Model as IModelListView).MasterDetailMode == MasterDetailMode.ListViewAndDetailView && (View as ListView).EditView != null && (View as ListView).EditView != null) {
                viewEditor = (View as ListView).EditView.FindItem("Self") as QueryResultViewPropertyEditor;
            }

            if (viewEditor != null) {
                viewEditor.PopulateData(definition);
            }
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.actionRunQueryResult = new DevExpress.ExpressApp.Actions.SingleChoiceAction();
            // 
            // actionRunQueryResult
            // 
            this.actionRunQueryResult.Caption = "Run Query Result";
            this.actionRunQueryResult.Category = "View";
            this.actionRunQueryResult.ConfirmationMessage = null;
            this.actionRunQueryResult.Id = "actionRunQueryResult";
            this.actionRunQueryResult.ImageName = "Action_Grand_Totals_Column";
            this.actionRunQueryResult.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.actionRunQueryResult.ToolTip = null;
            this.actionRunQueryResult.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.actionRunQueryResult_Execute);
            this.Actions.Add(this.actionRunQueryResult);

		}
        /// <summary>
        /// Disposes the designer container, if present, before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		#endregion
    }
}

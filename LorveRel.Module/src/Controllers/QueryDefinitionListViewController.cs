/*
 * Adds two actions to the top-level QueryDefinition list view: a category picker that filters the
 * list, and a command that clones the selected definitions. Each time the view activates,
 * OnActivated rebuilds the picker from the QueryCategory records in the view's object space,
 * sorted by name, and stores each category's Oid as the item's data. The picker's handler turns
 * that value into a "Category" criterion on the list's collection source. The constructor calls
 * InitializeComponent before RegisterActions so the actions already exist in the container it
 * registers.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Xpo;
using LorveRel.Module.BusinessObjects;

namespace LorveRel.Module.Controllers {
    public class QueryDefinitionListViewController : ViewController {
        private System.ComponentModel.IContainer components;
        private SingleChoiceAction actionQueryCategories;
        private SimpleAction actionCopyQueryDefinitions;

        public QueryDefinitionListViewController() {
            InitializeComponent();
            RegisterActions(components);
            TargetViewType = ViewType.ListView;
            TargetObjectType = typeof(LorveRel.Module.BusinessObjects.QueryDefinition);
            // Root only: the category filter and copy apply to the top-level QueryDefinition list,
            // not nested lists.
            TargetViewNesting = Nesting.Root;
        }

        protected override void OnActivated() {
            base.OnActivated();

            // The first item carries null data, which the execute handler reads as "no category
            // filter".
            actionQueryCategories.Items.Clear();
            actionQueryCategories.Items.Add(new ChoiceActionItem("(All Items)", null));
            // Categories are read only on activation, so a category added while the view is open
            // appears only after the view is activated again.
            foreach (var item in View.ObjectSpace.CreateCollection(typeof(QueryCategory)).Cast<QueryCategory>().Where(x => x != null).OrderBy(x => x.Name))
            {
                actionQueryCategories.Items.Add(new ChoiceActionItem(item.Name, item.Oid));
            }
            // Starts on "(All Items)", so the list opens unfiltered.
            actionQueryCategories.SelectedIndex = 0;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void actionQueryCategories_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // Data is a category Oid (Guid) or null for "(All Items)"; the "as" cast yields null
            // in the latter case.
            var id = e.SelectedChoiceActionItem.Data as Guid?;
            // Criteria changes made between BeginUpdateCriteria and EndUpdateCriteria are applied
            // together, and the finally block ends update mode even if a step throws.
            try
            {
                (View as ListView).CollectionSource.BeginUpdateCriteria();
                (View as ListView).CollectionSource.Criteria.Remove("Category");
                // For example, picking a category whose Oid is G leaves only the criterion
                // Category.Oid = G, while "(All Items)" leaves no Category entry, so every
                // definition is shown.
                if (id.HasValue)
                {
                    (View as ListView).CollectionSource.Criteria.Add("Category", new BinaryOperator("Category.Oid", id.Value));
                }
                else
                {
                    (View as ListView).CollectionSource.Criteria.Remove("Category");
                }
            }
            finally
            {
                (View as ListView).CollectionSource.EndUpdateCriteria();
            }
        }

        private void actionCopyQueryDefinitions_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The body runs once for each selected row, so with nothing selected no copy is made.
            foreach (QueryDefinition queryDefinition in View.SelectedObjects)
            {
                // The copy is made inside this view's object space; "*" marks it apart from the
                // source, e.g. "Sales" becomes "Sales*".
                object clonedObject = View.ObjectSpace.GetObject<QueryDefinition>(queryDefinition);
                // CloneTo builds a new QueryDefinition from the object fetched into this object
                // space, so the copy belongs to the same space as the list.
                DevExpress.Persistent.Base.Cloner cloner = new DevExpress.Persistent.Base.Cloner();
                QueryDefinition cloned = (QueryDefinition)cloner.CloneTo(clonedObject, typeof(QueryDefinition));
                cloned.Name +="*";
                cloned.Save();
            }
        }

        /// <summary>
        /// The container owns both actions, so disposing it also disposes the actions.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The Id strings name the actions in the application model, and the "Filters" category
        /// decides where the picker is placed.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.actionQueryCategories = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.actionCopyQueryDefinitions = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // actionQueryCategories
            // 
            this.actionQueryCategories.Caption = "Categories";
            this.actionQueryCategories.Category = "Filters";
            this.actionQueryCategories.ConfirmationMessage = null;
            this.actionQueryCategories.Id = "actionQueryCategories";
            this.actionQueryCategories.ToolTip = null;
            this.actionQueryCategories.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.actionQueryCategories_Execute);
            // 
            // actionCopyQueryDefinitions
            // 
            this.actionCopyQueryDefinitions.Caption = "Copy Query Definitions";
            this.actionCopyQueryDefinitions.ConfirmationMessage = "Are you sure you want to copy the selected QueryDefinitions?";
            this.actionCopyQueryDefinitions.Id = "actionCopyQueryDefinitions";
            this.actionCopyQueryDefinitions.ToolTip = null;
            this.actionCopyQueryDefinitions.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.actionCopyQueryDefinitions_Execute);

            this.Actions.Add(actionQueryCategories);
            this.Actions.Add(actionCopyQueryDefinitions);
        }
    }
}

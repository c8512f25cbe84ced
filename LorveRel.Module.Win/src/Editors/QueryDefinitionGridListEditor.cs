/*
 * A list editor for QueryDefinition lists, registered but not as the default, that puts the
 * standard XAF grid inside a QueryParametersControl, which then serves as the editor's control.
 */
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Model;
using LorveRel.Module.Win.Controls;
using System.Windows.Forms;
using LorveRel.Module.BusinessObjects;


namespace LorveRel.Module.Win.Editors {
    [ListEditor(typeof(QueryDefinition), false)]
    public class QueryDefinitionGridListEditor : GridListEditor {
        QueryParametersControl queryControl;

        public QueryDefinitionGridListEditor(IModelListView model)
            : base(model) {}

        protected override object CreateControlsCore() {
            if (queryControl == null)
            {
                // The base grid has to be built first so the wrapper can be given it to host.
                Control control = base.CreateControlsCore() as Control;
                queryControl = new QueryParametersControl();
                queryControl.SetGridControl(control);
            }
            return queryControl;
        }
    }
}

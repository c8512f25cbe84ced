/*
 * A property editor for QueryResult values that shows result rows in a DevExpress grid with a
 * footer. The grid is built once and starts empty. ReadValueCore does nothing, so rows appear only
 * when PopulateData is called with a query definition. That call builds the result details, gets a
 * data view from QueryResultHelper and regenerates the columns.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using LorveRel.Module.BusinessObjects;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Xpo;
using DevExpress.XtraGrid;
using LorveRel.Module.Utils;

namespace LorveRel.Module.Win.Editors {
    [PropertyEditor(typeof(QueryResult), false)]
    public class QueryResultViewPropertyEditor : PropertyEditor {
        GridControl control;

        public QueryResultViewPropertyEditor(Type objectType, IModelMemberViewItem model)
            : base(objectType, model)
        { }

        protected override object GetControlValueCore() {
            return null;
        }

        protected override void ReadValueCore() {
        }

        protected override object CreateControlCore() {
            if (control == null)
            {
                control = new GridControl();
                GridView view = control.CreateView("GridView") as GridView;
                // The footer and its context menu let the user pick column summaries at run time.
                view.OptionsView.ShowFooter = true;
                view.OptionsMenu.EnableFooterMenu = true;
                control.MainView = view;
            }
            return control;
        }

        public void PopulateData(QueryDefinition definition)
        {
            QueryResult result = PropertyValue as QueryResult;
            // Nothing happens if the property holds no QueryResult or the grid has not been
            // created yet.
            if ((result != null) && (control != null))
            {
                QueryResultDetails details = new QueryResultDetails();
                details.PopulateDetails(definition, result);
                control.DataSource = QueryResultHelper.CreateView(result.Session, details);
                // Columns are regenerated so they match the fields of the new data source.
                if (control.MainView is GridView)
                {
                    (control.MainView as GridView).PopulateColumns();
                }
            }
        }
    }
}

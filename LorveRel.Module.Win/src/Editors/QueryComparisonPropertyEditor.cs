/*
 * Registers the default XAF property editor for QueryComparison properties and shows them in a
 * QueryComparisonResults control instead of a value editor. The control is created on first
 * request, and each later read of the property passes the current comparison and the application
 * model to it.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using LorveRel.Module.Win.Controls;
using LorveRel.Module.Utils;
using LorveRel.Module.BusinessObjects;

namespace LorveRel.Module.Win.Editors {
    [PropertyEditor(typeof(QueryComparison), true)]
    public class QueryComparisonPropertyEditor : PropertyEditor {

        private QueryComparisonResults results;

        public QueryComparisonPropertyEditor(Type objectType, IModelMemberViewItem model)
            : base(objectType, model)
        { }

        protected override object GetControlValueCore() {
            // Nothing is read back from the control, because it only displays the comparison.
            return null;
        }

        protected override void ReadValueCore() {
            // Before the control exists there is nothing to bind, and CreateControlCore binds the
            // value when it builds the control.
            if (results != null) {
                results.SetComparisonData(PropertyValue as QueryComparison, ((IModelNode)View.Model).Application);
            }
        }

        protected override object CreateControlCore() {
            // The control is built once; the comparison data is bound from the property value
            // at first creation and rebound whenever the value is read.
            if (results == null) {
                results = new QueryComparisonResults();
                results.SetComparisonData(PropertyValue as QueryComparison, ((IModelNode)View.Model).Application);
            }
            return results;
        }
    }
}

/*
 * Opens the records behind a query result in a separate MDI child list view. It creates a new
 * object space and a collection source for the details' data type. The source is filtered by
 * criteria combined from the definition, the result and an optional extra filter. The view uses a
 * model id with a _DrillDown suffix, which is cloned from the type's default list view the first
 * time it is needed.
 */
using LorveRel.Module.Utils;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Xpo;
using MilaRix;

namespace LorveRel.Module.Win.Helpers
{
    public static class ShowDrillDownViewHelper
    {
        public static void ShowView(QueryResultDetails details, string additionalCriteria)
        {
            IObjectSpace objectSpace = AppHelper.Application.CreateObjectSpace();
            CollectionSourceBase collectionSource = AppHelper.Application.CreateCollectionSource(objectSpace, details.DataType, AppHelper.Application.FindLookupListViewId(details.DataType));
            // The criteria are built against the XPO session of the new object space, so they
            // resolve in the same session that loads the records.
            collectionSource.Criteria.Add("ResultCriteria", QueryResultHelper.GetCriteria((objectSpace as XPObjectSpace).Session, details.DefinitionCriteria, details.ResultCriteria, additionalCriteria));
            string viewId = AppHelper.Application.GetListViewId(details.DataType) + "_DrillDown";
            IModelListView viewModelBase = AppHelper.Application.FindModelView(AppHelper.Application.GetListViewId(details.DataType)) as IModelListView;
            IModelListView viewModelView = AppHelper.Application.FindModelView(viewId) as IModelListView;
            // Later calls find the cloned _DrillDown model and reuse it. ListViewOnly means no
            // detail pane is shown beside the list.
            if ((viewModelView == null) && (viewModelBase != null))
            {
                // Clone for a new view
                viewModelView = ((viewModelBase as ModelNode).Clone(viewId)) as IModelListView;
                viewModelView.MasterDetailMode = MasterDetailMode.ListViewOnly;
            }
            // CreateListView
            ListView view = AppHelper.Application.CreateListView(viewId, collectionSource, true);
            ShowViewParameters hiddenView = new ShowViewParameters(view);
            hiddenView.TargetWindow = TargetWindow.Default;
            hiddenView.NewWindowTarget = NewWindowTarget.MdiChild;
            hiddenView.Context = TemplateContext.View;
            // Not all controllers are created for this view.
            hiddenView.CreateAllControllers = false;
            AppHelper.Application.ShowViewStrategy.ShowView(hiddenView, new ShowViewSource(null, null));
        }
    }
}

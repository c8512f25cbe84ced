/*
 * Updates the application model's Views node so that each list view set to use the scheduler list
 * editor is shown in the grid list editor instead, with editing turned off.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Scheduler.Win;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Win.Editors;

namespace OmegaScheduler.Win.ModelGenerators
{
    public class SchedulerToGridViewMG : ModelNodesGeneratorUpdater<DevExpress.ExpressApp.Model.NodeGenerators.ModelViewsNodesGenerator>
    {

        public override void UpdateNode(ModelNode node)
        {
            IModelViews views = (IModelViews)node;

            foreach (IModelView view in views)
            {
                if (view is IModelListView)
                {
                    IModelListView listView = (IModelListView)view;
                    // List views with any other editor type are left as they are; AllowEdit is
                    // cleared only on the views switched here.
                    if (listView != null && listView.EditorType == typeof(SchedulerListEditor))
                    {
                        listView.EditorType = typeof(GridListEditor);
                        listView.AllowEdit = false;
                    }
                }
            }
        }
    }
}

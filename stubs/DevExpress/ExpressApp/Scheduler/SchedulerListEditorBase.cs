// Stand-in for the framework: the calendar list editor's base and the list view model's calendar settings; only what the program calls.
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;

namespace DevExpress.ExpressApp.Scheduler
{
    public interface IModelListViewScheduler : IModelNode
    {
        IModelClass ResourceClass { get; set; }
    }

    public class ResourceDataSourceCreatedEventArgs : EventArgs
    {
        public ResourceDataSourceCreatedEventArgs(object dataSource) { DataSource = dataSource; }
        public object DataSource { get; }
    }

    public class SchedulerListEditorBase : ListEditor
    {
        public SchedulerListEditorBase(IModelListView model) : base(model) { }

        /// <summary>The model's resource class; by default the element type of the events' "Resources" collection.</summary>
        public Type GetResourceType()
        {
            var scheduler = Model as IModelListViewScheduler;
            if (scheduler?.ResourceClass != null) return scheduler.ResourceClass.TypeInfo.Type;
            var type = Model?.ModelClass?.TypeInfo?.FindMember("Resources")?.ListElementType;
            if (scheduler is ModelNode node && type != null) node.Generated["ResourceClass"] = Model.Application.BOModel.GetClass(type);
            return type;
        }
    }
}

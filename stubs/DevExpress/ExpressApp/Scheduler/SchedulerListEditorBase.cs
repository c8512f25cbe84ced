// Stand-in for the framework: the calendar list editor's base; only what the program calls.
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Scheduler
{
    public class SchedulerListEditorBase : ListEditor
    {
        public SchedulerListEditorBase(IModelListView model) : base(model) { }

        /// <summary>The element type of the events' "Resources" collection.</summary>
        public Type GetResourceType() => Model?.ModelClass?.TypeInfo?.FindMember("Resources")?.ListElementType;
    }
}

// Stand-in for the framework: the scheduler's view and grouping kinds that the program names.
namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType { Day, WorkWeek, Week, Month }

    public enum SchedulerGroupType { None, Date, Resource }
}

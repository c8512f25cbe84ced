using DevExpress.ExpressApp;

namespace OmegaScheduler.Win {
    /// <summary>
    /// The calendar screens: the scheduler list editor of the framework's scheduler module, over the
    /// events and resources of OmegaScheduler.
    /// </summary>
    public sealed class OmegaSchedulerWinModule : ModuleBase {
        public OmegaSchedulerWinModule() {
            RequiredModuleTypes.Add(typeof(OmegaScheduler.OmegaSchedulerModule));
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Scheduler.Win.SchedulerWindowsFormsModule));
        }
    }
}

// Stand-in for the framework: the scheduler's date navigator, a month calendar that takes the scheduler to the picked date.
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    public class DateNavigator : MonthCalendar
    {
        public DateNavigator(SchedulerControl schedulerControl)
        {
            MaxSelectionCount = 1;
            DateSelected += (s, e) => schedulerControl.ActiveView.GotoTimeInterval(new TimeInterval(e.Start, e.Start));
        }
    }
}

// Stand-in for the framework: the scheduler's views, each a run of visible days (and, in day views, time slots).
using System;
using System.Linq;

namespace DevExpress.XtraScheduler
{
    /// <summary>
    /// These views hold only day intervals, with no appointments or drawing; month view always
    /// covers 35 days, where the library's MonthView sets its week count by WeekCount.
    /// </summary>
    public class SchedulerViewInfo
    {
        internal SchedulerViewInfo(SchedulerViewBase view) { View = view; }
        SchedulerViewBase View { get; }
        public TimeIntervalCollection VisibleIntervals => View.Intervals;
    }

    public abstract class SchedulerViewBase
    {
        internal TimeIntervalCollection Intervals = new DayIntervalCollection();
        internal SchedulerControl Control;

        protected SchedulerViewBase() { ViewInfo = new SchedulerViewInfo(this); }

        public SchedulerViewInfo ViewInfo { get; }
        internal abstract SchedulerViewType Type { get; }
        /// <summary>How many days the view shows.</summary>
        internal abstract int DayCount { get; }

        /// <summary>The first day shown when the view goes to a date.</summary>
        internal virtual DateTime FirstDay(DateTime date) => date.Date;

        public TimeIntervalCollection GetVisibleIntervals()
        {
            var copy = new DayIntervalCollection();
            foreach (var i in Intervals) copy.Add(new TimeInterval(i.Start, i.End));
            return copy;
        }

        public void SetVisibleIntervals(TimeIntervalCollection intervals)
        {
            var days = new DayIntervalCollection();
            foreach (var i in intervals) days.Add(i);
            Intervals = days;
            Control?.OnVisibleIntervalsChanged();
        }

        public void GotoTimeInterval(TimeInterval interval)
        {
            var days = new DayIntervalCollection();
            var first = FirstDay(interval.Start);
            days.Add(new TimeInterval(first, first.AddDays(DayCount)));
            SetVisibleIntervals(days);
        }

        internal DateTime WeekStart(DateTime date)
        {
            var firstDay = Control?.OptionsView.FirstDayOfWeek ?? FirstDayOfWeek.System;
            var day = firstDay == FirstDayOfWeek.System ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek : (DayOfWeek)(firstDay - 1);
            return date.Date.AddDays(-(((int)date.DayOfWeek - (int)day + 7) % 7));
        }
    }

    public class DayView : SchedulerViewBase
    {
        internal override SchedulerViewType Type => SchedulerViewType.Day;
        internal override int DayCount => Math.Max(1, Intervals.Count);
        public TimeSpan TimeScale { get; set; } = TimeSpan.FromMinutes(30);
        public TimeOfDayInterval VisibleTime { get; } = new TimeOfDayInterval();
        public TimeSpan TopRowTime { get; set; }
    }

    public class WorkWeekView : DayView
    {
        internal override SchedulerViewType Type => SchedulerViewType.WorkWeek;
        internal override int DayCount => ShowFullWeek ? 7 : 5;
        /// <summary>
        /// Without ShowFullWeek this stub always shows Monday to Friday and ignores FirstDayOfWeek,
        /// where the library takes the shown days from the control's WorkDays.
        /// </summary>
        internal override DateTime FirstDay(DateTime date) => ShowFullWeek ? WeekStart(date) : date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
        public bool ShowFullWeek { get; set; }
    }

    public class WeekView : SchedulerViewBase
    {
        internal override SchedulerViewType Type => SchedulerViewType.Week;
        internal override int DayCount => 7;
        internal override DateTime FirstDay(DateTime date) => WeekStart(date);
    }

    public class MonthView : SchedulerViewBase
    {
        internal override SchedulerViewType Type => SchedulerViewType.Month;
        internal override int DayCount => 35;
        internal override DateTime FirstDay(DateTime date) => WeekStart(new DateTime(date.Year, date.Month, 1));
    }
}

// Stand-in for the framework: time intervals and the visible intervals of a scheduler view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraScheduler
{
    public class TimeInterval
    {
        DateTime start, end;

        public TimeInterval(DateTime start, DateTime end) { this.start = start; this.end = end < start ? start : end; }

        /// <summary>Moving the start keeps the end, unless the end would come first.</summary>
        public DateTime Start { get => start; set { start = value; if (end < start) end = start; } }
        public DateTime End { get => end; set => end = value < start ? start : value; }
        public TimeSpan Duration { get => end - start; set => end = start + value; }

        internal bool IntersectsWith(TimeInterval other) => other.Start < End && Start < other.End || Start == other.Start;
    }

    public class TimeIntervalCollection : List<TimeInterval>
    {
        public DateTime Start => Count == 0 ? DateTime.MinValue : this.Min(i => i.Start);
        public DateTime End => Count == 0 ? DateTime.MinValue : this.Max(i => i.End);

        public new virtual void Add(TimeInterval interval) => base.Add(interval);
    }

    /// <summary>Intervals of whole days: each added interval becomes the days it touches.</summary>
    public class DayIntervalCollection : TimeIntervalCollection
    {
        public override void Add(TimeInterval interval)
        {
            var last = interval.End > interval.Start && interval.End.TimeOfDay == TimeSpan.Zero ? interval.End.Date.AddDays(-1) : interval.End.Date;
            for (var day = interval.Start.Date; day <= last; day = day.AddDays(1))
                if (!this.Any(i => i.Start == day)) base.Add(new TimeInterval(day, day.AddDays(1)));
            Sort((a, b) => a.Start.CompareTo(b.Start));
        }
    }

    public class TimeOfDayInterval
    {
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; } = TimeSpan.FromDays(1);
    }
}

// Stand-in for the framework: the scheduler's appointments and resources, each standing for a row of its data source.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class Appointment
    {
        public object Id { get; internal set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Subject { get; set; }
        /// <summary>The ids of the resources it is booked on.</summary>
        public List<object> ResourceIds { get; } = new List<object>();
        internal object Row;

        public Appointment Copy()
        {
            var copy = new Appointment { Start = Start, End = End, Subject = Subject };
            copy.ResourceIds.AddRange(ResourceIds);
            return copy;
        }

        public object GetRow(SchedulerStorage storage) => storage.Appointments.GetObjectRow(this);
    }

    public class Resource
    {
        bool visible = true;

        public object Id { get; internal set; }
        public string Caption { get; set; }
        internal object Row;
        internal event EventHandler VisibleChanged;

        public bool Visible
        {
            get => visible;
            set { if (visible == value) return; visible = value; VisibleChanged?.Invoke(this, EventArgs.Empty); }
        }
    }
}

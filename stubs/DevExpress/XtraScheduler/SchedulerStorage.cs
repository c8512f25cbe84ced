// Stand-in for the framework: the scheduler's storage of appointments and resources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraScheduler
{
    public class SchedulerStorage
    {
        public SchedulerStorage() { Appointments.Owner = this; }

        public AppointmentStorage Appointments { get; } = new AppointmentStorage();
        public ResourceStorage Resources { get; } = new ResourceStorage();
        public string TimeZoneId { get; set; }
        /// <summary>Raised when appointments or resources were added or loaded.</summary>
        internal event EventHandler Changed;
        /// <summary>Raised when the resources were replaced.</summary>
        internal event EventHandler ResourcesChanged;
        /// <summary>Raised when a resource was shown or hidden.</summary>
        internal event EventHandler VisibilityChanged;
        internal void RaiseChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>Replaces the appointments, and the resources when their rows differ (a resource keeps its visibility).</summary>
        internal void Load(IEnumerable<Appointment> appointments, IList<Resource> resources)
        {
            Appointments.Items.Clear();
            Appointments.Items.AddRange(appointments);
            if (!resources.Select(r => r.Row).SequenceEqual(Resources.Items.Select(r => r.Row)))
            {
                foreach (var resource in resources)
                {
                    resource.Visible = Resources.GetResourceById(resource.Id)?.Visible ?? true;
                    resource.VisibleChanged += (s, e) => VisibilityChanged?.Invoke(this, EventArgs.Empty);
                }
                Resources.Items.Clear();
                Resources.Items.AddRange(resources);
                ResourcesChanged?.Invoke(this, EventArgs.Empty);
            }
            RaiseChanged();
        }
    }

    public class AppointmentStorage
    {
        internal readonly List<Appointment> Items = new List<Appointment>();
        internal SchedulerStorage Owner;

        public void Add(Appointment appointment) { Items.Add(appointment); Owner?.RaiseChanged(); }
        public Appointment GetAppointmentById(object id) => Items.FirstOrDefault(a => Equals(a.Id, id));
        public object GetObjectRow(Appointment appointment) => appointment?.Row;
    }

    public class ResourceStorage
    {
        internal readonly List<Resource> Items = new List<Resource>();

        public Resource GetResourceById(object id) => Items.FirstOrDefault(r => Equals(r.Id, id));
    }
}

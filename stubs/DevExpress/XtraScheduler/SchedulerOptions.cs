// Stand-in for the framework: the scheduler's options and the kinds they take; only what the program sets.
using System;

namespace DevExpress.XtraScheduler
{
    /// <summary>
    /// Only the values and options the program sets exist here; the library's UsedAppointmentType
    /// also has Recurring and NonRecurring, which this stub lacks.
    /// </summary>
    public enum UsedAppointmentType { None, All, Custom }

    public enum FirstDayOfWeek { System, Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }

    public enum ResourceNavigatorVisibility { Auto, Always, Never }

    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowAppointmentEdit { get; set; } = UsedAppointmentType.All;
        public UsedAppointmentType AllowAppointmentCopy { get; set; } = UsedAppointmentType.All;
        public UsedAppointmentType AllowInplaceEditor { get; set; } = UsedAppointmentType.All;
    }

    public class SchedulerOptionsView
    {
        public FirstDayOfWeek FirstDayOfWeek { get; set; }
        public bool EnableAnimation { get; set; }
    }

    public class SchedulerOptionsBehavior
    {
        public string ClientTimeZoneId { get; set; }
    }

    public class ResourceNavigator
    {
        public ResourceNavigatorVisibility Visibility { get; set; }
    }

    public delegate void AppointmentOperationEventHandler(object sender, AppointmentOperationEventArgs e);

    public class AppointmentOperationEventArgs : EventArgs
    {
        public AppointmentOperationEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
        public bool Allow { get; set; } = true;
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DevExpress.Utils.Menu.DXPopupMenu menu) { Menu = menu; }
        public DevExpress.Utils.Menu.DXPopupMenu Menu { get; }
    }
}

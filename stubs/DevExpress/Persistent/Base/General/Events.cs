// Stand-in for the framework: the scheduler's event and resource contracts, asking no more than the program's classes implement.
using System;

namespace DevExpress.Persistent.Base.General
{
    public interface IEvent
    {
        object AppointmentId { get; }
        string Subject { get; set; }
        string Description { get; set; }
        DateTime StartOn { get; set; }
        DateTime EndOn { get; set; }
        bool AllDay { get; set; }
        string Location { get; set; }
        int Label { get; set; }
        int Status { get; set; }
        int Type { get; set; }
        string ResourceId { get; set; }
    }

    public interface IRecurrentEvent : IEvent
    {
        string RecurrenceInfoXml { get; set; }
        IRecurrentEvent RecurrencePattern { get; set; }
    }

    public interface IResource
    {
        object Id { get; }
        string Caption { get; set; }
        int OleColor { get; }
    }

    /// <summary>A plain holder of an event's values, which the program's event classes keep theirs in.</summary>
    public class EventImpl
    {
        public void AfterConstruction() { }
        public string Subject { get; set; }
        public string Description { get; set; }
        public DateTime StartOn { get; set; }
        public DateTime EndOn { get; set; }
        public bool AllDay { get; set; }
        public string Location { get; set; }
        public int Label { get; set; }
        public int Status { get; set; }
        public int Type { get; set; }
    }
}

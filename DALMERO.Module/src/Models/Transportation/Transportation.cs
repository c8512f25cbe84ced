/*
 * Persistent record of one transportation trip, holding its date, origin, destination, distance,
 * staff member, reason and free-text notes. Each property reads and writes through XPO's
 * name-keyed GetPropertyValue/SetPropertyValue storage instead of a backing field, so the string
 * passed must match the property name exactly. Every property is hidden from list and lookup list
 * views.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using LandaTec.Module.Interfaces;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ConditionalAppearance;
using DALMERO.Module.Models.Generic;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Staffing;

namespace DALMERO.Module.Models.Transportation 
{
    /// <summary>
    /// Stay transportation. V2
    /// </summary>
    public class Transportation : BaseObject
    {
        /// <summary>
        /// Stay transportation
        /// </summary>
        public Transportation(Session session) : base(session) { }

        /// <summary>
        /// Date the transportation was accomplished.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DateTime TransportationDate
        {
            // Convert.ToDateTime turns an unset (null) value into DateTime.MinValue, so an empty
            // date reads as MinValue instead of throwing.
            get { return Convert.ToDateTime(GetPropertyValue("TransportationDate")); }
            set { SetPropertyValue<DateTime>("TransportationDate", value); }
        }
        /// <summary>
        /// Place of origin for the transportation.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public String Origin
        {
            // A direct cast is used, so an origin that was never set reads as null.
            get { return (String)GetPropertyValue("Origin"); }
            set { SetPropertyValue<String>("Origin", value); }
        }
        /// <summary>
        /// Place of destination for the transportation.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public String Destination
        {
            // Like Origin, an unset destination comes back as null.
            get { return (String)GetPropertyValue("Destination"); }
            set { SetPropertyValue<String>("Destination", value); }
        }
        /// <summary>
        /// Distance between origin and destination.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [ModelDefault("DisplayFormat", "##.##")]
        [ModelDefault("EditMask", "##.##")]
        public Decimal Distance
        {
            // Convert.ToDecimal yields 0 for an unset value, and the "##.##" display format rounds
            // to at most two decimals, e.g. 3.456 shows as 3.46.
            get { return Convert.ToDecimal(GetPropertyValue("Distance")); }
            set { SetPropertyValue<Decimal>("Distance", value); }
        }
        /// <summary>
        /// Staff carrying out the transportation.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public Staff Staff
        {
            // The cast gives null when no staff member is assigned.
            get { return (Staff)GetPropertyValue("Staff"); }
            set { SetPropertyValue<Staff>("Staff", value); }
        }
        /// <summary>
        /// Reason for the transportation.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransportationReason TransportationReason
        {
            get { return (TransportationReason)GetPropertyValue("TransportationReason"); }
            set { SetPropertyValue<TransportationReason>("TransportationReason", value); }
        }        
        /// <summary>
        /// Notes about the transportation.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [Size(-1)]
        public String Notes
        {
            // Size(-1) maps Notes to an unlimited-length text column instead of the default string
            // length.
            get { return (String)GetPropertyValue("Notes"); }
            set { SetPropertyValue<String>("Notes", value); }
        }
    }
}

/*
 * Persistent lookup value with a display Name. It owns a collection of CallReferralDestination
 * link objects for calls. It also sits on the many side of two one-to-many associations, one to
 * Stay and one to WaitingListEntry.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Calls;
using DALMERO.Module.Models.IntermediateObjects;
using DALMERO.Module.Models.Stays;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class ReferralDestination : BaseObject
    {
        public ReferralDestination(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        [Association("CallReferralDestination-ReferralDestination")]
        public XPCollection<CallReferralDestination> CallReferralDestinations
        {
            get { return GetCollection<CallReferralDestination>("CallReferralDestinations"); }
        }

        /// <summary>
        /// As a single reference, one destination row can point at only one Stay at a time.
        /// Assigning a second Stay moves the row out of the first Stay's collection.
        /// </summary>
        [Association("Stay-ReferralDestination")]
        public Stay Stay
        {
            get { return GetPropertyValue<Stay>("Stay"); }
            set { SetPropertyValue<Stay>("Stay", value); }
        }

        /// <summary>
        /// This reference is independent of Stay, so both can be set on the same row.
        /// </summary>
        [Association("WaitingListEntry-ReferralDestination")]
        public WaitingListEntry WaitingListEntry
        {
            get { return GetPropertyValue<WaitingListEntry>("WaitingListEntry"); }
            set { SetPropertyValue<WaitingListEntry>("WaitingListEntry", value); }
        }
    }
}

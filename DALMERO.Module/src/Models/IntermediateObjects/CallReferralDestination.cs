/*
 * Persists one pairing of a Call with a ReferralDestination, letting a call list several
 * destinations and a destination appear on many calls. Both references are XPO associations
 * matched by name to members on Call and ReferralDestination, and deleting a record removes only
 * that pairing.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Calls;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class CallReferralDestination : BaseObject
    {
        public CallReferralDestination(Session session) : base(session) { }

        [Association("CallReferralDestination-Call")]
        public Call Call
        {
            get
            {
                return GetPropertyValue<Call>("Call");
            }
            set
            {
                SetPropertyValue<Call>("Call", value);
            }
        }

        [Association("CallReferralDestination-ReferralDestination")]
        public ReferralDestination ReferralDestination
        {
            get
            {
                return GetPropertyValue<ReferralDestination>("ReferralDestination");
            }
            set
            {
                SetPropertyValue<ReferralDestination>("ReferralDestination", value);
            }
        }

    }
}

/*
 * Persists one pairing of a Call with a CallReason, so a call can record several reasons and a
 * reason can be shared by many calls. Each reference is an XPO association matched by name to a
 * member on the other class.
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
    public class CallCallReason : BaseObject
    {
        public CallCallReason(Session session) : base(session) { }

        [Association("CallCallReason-Call")]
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

        [Association("CallCallReason-CallReason")]
        public CallReason CallReason
        {
            get
            {
                return GetPropertyValue<CallReason>("CallReason");
            }
            set
            {
                SetPropertyValue<CallReason>("CallReason", value);
            }
        }

    }
}

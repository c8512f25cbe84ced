/*
 * Persistent XPO record belonging to one Call through the "Call-CallDateTime" association, with
 * Call read and written through the session's property store.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Calls
{
    public class CallDateTime : BaseObject
    {
        public CallDateTime(Session session) : base(session) { }

        [Association("Call-CallDateTime")]
        public Call Call
        {
            get { return GetPropertyValue<Call>("Call"); }
            set { SetPropertyValue<Call>("Call", value); }
        }
    }
}

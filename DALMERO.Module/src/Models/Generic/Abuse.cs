/*
 * Abuse record linked to one Call through the "Call-Abuse" association; the call reference is
 * stored by XPO under the property name "Call".
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Calls;

namespace DALMERO.Module.Models.Generic
{
    public class Abuse : BaseObject
    {
        public Abuse(Session session) : base(session) { }

        [Association("Call-Abuse")]
        public Call Call
        {
            get { return GetPropertyValue<Call>("Call"); }
            set { SetPropertyValue<Call>("Call", value); }
        }
    }
}

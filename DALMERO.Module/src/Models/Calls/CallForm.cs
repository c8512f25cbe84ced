/*
 * Persistent XPO record that points to one Call through the "Call-CallForms" association; setting
 * Call to null leaves it unattached.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Calls
{
    public class CallForm : BaseObject
    {
        public CallForm(Session session) : base(session) { }

        [Association("Call-CallForms")]
        public Call Call
        {
            get { return GetPropertyValue<Call>("Call"); }
            set { SetPropertyValue<Call>("Call", value); }
        }
    }
}

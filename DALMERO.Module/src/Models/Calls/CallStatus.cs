/*
 * Named lookup record for calls; DefaultProperty makes Name the text shown for this object, for
 * example in lookup lists.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Calls
{
    [DefaultProperty("Name")]
    public class CallStatus : BaseObject
    {
        public CallStatus(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

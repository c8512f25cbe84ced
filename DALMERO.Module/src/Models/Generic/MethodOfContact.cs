/*
 * Persistent lookup value with one Name field, which DefaultProperty makes the display text
 * wherever a MethodOfContact is referenced.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class MethodOfContact : BaseObject
    {
        public MethodOfContact(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

/*
 * A persistent XPO country that holds only a name, stored through XPO's property store and shown
 * by that Name wherever the object is displayed.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaAddresses.Models
{
    [DefaultProperty("Name")]
    public class GenericCountry : BaseObject
    {
        public GenericCountry(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

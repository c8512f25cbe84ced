/*
 * Injury category lookup holding a single Name, shown as the object's caption because of
 * DefaultProperty.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    [DefaultProperty("Name")]
    public class InjuryType : BaseObject
    {
        public InjuryType(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

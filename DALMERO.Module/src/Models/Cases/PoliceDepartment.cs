/*
 * Persistent list entry holding a department Name, which DefaultProperty names as the value shown
 * for each record in the interface.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    [DefaultProperty("Name")]
    public class PoliceDepartment : BaseObject
    {
        public PoliceDepartment(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

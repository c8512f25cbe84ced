/*
 * Persistent lookup value with one Name field, which DefaultProperty makes the display text
 * wherever a HealthCareProvider is referenced.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class HealthCareProvider : BaseObject
    {
        public HealthCareProvider(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

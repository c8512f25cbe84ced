/*
 * Service status lookup keeping one Name, which DefaultProperty marks as the value to display for
 * it.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    [DefaultProperty("Name")]
    public class ServiceStatus : BaseObject
    {
        public ServiceStatus(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

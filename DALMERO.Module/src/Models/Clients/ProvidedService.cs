/*
 * Service record given to one GenericPerson, linked by the "GenericPerson-ProvidedService" XPO
 * association and persisted via GetPropertyValue and SetPropertyValue.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    public class ProvidedService : BaseObject
    {
        public ProvidedService(Session session) : base(session) { }

        [Association("GenericPerson-ProvidedService")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}

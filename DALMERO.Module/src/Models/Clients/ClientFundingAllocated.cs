/*
 * Funding record owned by one GenericPerson through the "GenericPerson-ClientFundingAllocated"
 * association; the reference is stored and read under the property name "GenericPerson".
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    public class ClientFundingAllocated : BaseObject
    {
        public ClientFundingAllocated(Session session) : base(session) { }

        [Association("GenericPerson-ClientFundingAllocated")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}

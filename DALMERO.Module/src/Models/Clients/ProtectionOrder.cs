/*
 * Protection order belonging to one GenericPerson through the "GenericPerson-ProtectionOrder"
 * association, with the person stored under the property name "GenericPerson".
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    public class ProtectionOrder : BaseObject
    {
        public ProtectionOrder(Session session) : base(session) { }

        [Association("GenericPerson-ProtectionOrder")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}

/*
 * Housing request tied to one GenericPerson via the "GenericPerson-HousingRequest" association;
 * the person reference is persisted by XPO under the name "GenericPerson".
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    public class HousingRequest : BaseObject
    {
        public HousingRequest(Session session) : base(session) { }

        [Association("GenericPerson-HousingRequest")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}

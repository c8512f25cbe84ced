/*
 * Persistent record owned by one GenericPerson. XPO pairs this reference with the GenericPerson
 * collection declared under the same association name, so setting it adds the record to that
 * person.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Clients;

namespace DALMERO.Module.Models.Generic
{
    public class PersonHealthCareProvider : BaseObject
    {
        public PersonHealthCareProvider(Session session) : base(session) { }

        [Association("GenericPerson-PersonHealthCareProvider")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}

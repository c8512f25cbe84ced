/*
 * Persistent record tied to one GenericPerson. XPO pairs this reference with the GenericPerson
 * collection declared under the same association name, so setting it adds the record to that
 * person's collection.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Clients;

namespace DALMERO.Module.Models.Generic
{
    public class FinancialAssistanceProvided : BaseObject
    {
        public FinancialAssistanceProvided(Session session) : base(session) { }

        [Association("GenericPerson-FinancialAssistanceProvided")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}

/*
 * Persistent record owned by one GenericPerson. XPO pairs this reference with the GenericPerson
 * collection that uses the same association name, so each coverage belongs to one person.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Clients;

namespace DALMERO.Module.Models.Generic
{
    public class InsuranceCoverage : BaseObject
    {
        public InsuranceCoverage(Session session) : base(session) { }

        [Association("GenericPerson-InsuranceCoverage")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}

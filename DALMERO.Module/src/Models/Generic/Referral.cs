/*
 * Persistent record owned by one GenericPerson. It is joined to that person's collection through
 * the GenericPerson-Referral association and carries no other fields.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Clients;

namespace DALMERO.Module.Models.Generic
{
    public class Referral : BaseObject
    {
        public Referral(Session session) : base(session) { }

        [Association("GenericPerson-Referral")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }
    }
}

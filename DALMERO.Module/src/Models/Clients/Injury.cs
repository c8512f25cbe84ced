/*
 * Injury record that can point to both a GenericPerson and an Incident, each through its own named
 * XPO association. Each reference is stored under its property name, and either may be null.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Incidents;

namespace DALMERO.Module.Models.Clients
{
    public class Injury : BaseObject
    {
        public Injury(Session session) : base(session) { }

        [Association("GenericPerson-Injury")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }

        [Association("Incident-Injury")]
        public Incident Incident
        {
            get { return GetPropertyValue<Incident>("Incident"); }
            set { SetPropertyValue<Incident>("Incident", value); }
        }
    }
}

/*
 * Person record whose PersonType override always returns AllegedAbuser as a constant. Its three
 * collections are the many sides of named XPO associations, linking to Abuser_Incidents rows, to
 * incidents and to Victimization_Abuser rows. Each collection is fetched by GetCollection under
 * the property's own name, so the string passed must match the property name.
 */
using DevExpress.Xpo;
using DALMERO.Module.Models.Enumerations;
using DALMERO.Module.Models.Incidents;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Clients
{
    public class AllegedAbuser : GenericPerson
    {
        public AllegedAbuser(Session session) : base(session) { }

        public override PersonType PersonType
        {
            get { return PersonType.AllegedAbuser; }
        }

        [Association("AllegedAbuser-Abuser_Incidents")]
        public XPCollection<Abuser_Incidents> Abuser_Incidents
        {
            get { return GetCollection<Abuser_Incidents>("Abuser_Incidents"); }
        }

        [Association("AllegedAbuser-Incident")]
        public XPCollection<Incident> Incidents
        {
            get { return GetCollection<Incident>("Incidents"); }
        }

        [Association("Victimization_Abuser-AllegedAbuser")]
        public XPCollection<Victimization_Abuser> Victimizations
        {
            get { return GetCollection<Victimization_Abuser>("Victimizations"); }
        }
    }
}

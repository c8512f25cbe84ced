/*
 * Person subclass fixed at PersonType.Child, with a collection of SchoolInformation records joined
 * through the "Child-SchoolInformation" association and loaded by GetCollection.
 */
using DevExpress.Xpo;
using DALMERO.Module.Models.Enumerations;
using DALMERO.Module.Models.Generic;

namespace DALMERO.Module.Models.Clients
{
    public class Child : GenericPerson
    {
        public Child(Session session) : base(session) { }

        public override PersonType PersonType
        {
            get { return PersonType.Child; }
        }

        [Association("Child-SchoolInformation")]
        public XPCollection<SchoolInformation> SchoolInformation
        {
            get { return GetCollection<SchoolInformation>("SchoolInformation"); }
        }
    }
}

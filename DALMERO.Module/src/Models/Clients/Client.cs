using System.Collections.Generic;
using System.Linq;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DALMERO.Module.Models.Enumerations;

namespace DALMERO.Module.Models.Clients
{
    public class Client : GenericPerson
    {
        public Client(Session session) : base(session) { }

        public override PersonType PersonType
        {
            get { return PersonType.Client; }
        }

        /// <summary>
        /// The children among the client's family members; the form makes and shows them in its Family Members list.
        /// </summary>
        [VisibleInDetailView(false)]
        public IList<Child> Children
        {
            get { return FamilyMembers.Cast<GenericPerson>().OfType<Child>().ToList(); }
        }
    }
}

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
    }
}

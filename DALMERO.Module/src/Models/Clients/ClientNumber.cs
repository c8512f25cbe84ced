/*
 * Persistent class with nothing added to BaseObject's fields.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    public class ClientNumber : BaseObject
    {
        public ClientNumber(Session session) : base(session) { }
    }
}

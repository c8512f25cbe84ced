/*
 * Persistent class with only BaseObject's inherited fields.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    public class Service : BaseObject
    {
        public Service(Session session) : base(session) { }
    }
}

/*
 * Bare persistent class that adds no fields to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    public class SessionPayment : BaseObject
    {
        public SessionPayment(Session session) : base(session) { }
    }
}

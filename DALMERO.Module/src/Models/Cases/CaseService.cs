/*
 * Empty persistent class; each instance is created in the given XPO Session.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    public class CaseService : BaseObject
    {
        public CaseService(Session session) : base(session) { }
    }
}

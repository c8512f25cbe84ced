/*
 * Persistent class created within an XPO Session, adding no properties of its own.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    public class CaseNotes : BaseObject
    {
        public CaseNotes(Session session) : base(session) { }
    }
}

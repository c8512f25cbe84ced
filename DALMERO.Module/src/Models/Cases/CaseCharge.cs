/*
 * XPO persistent class with no properties beyond its BaseObject ones.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    public class CaseCharge : BaseObject
    {
        public CaseCharge(Session session) : base(session) { }
    }
}

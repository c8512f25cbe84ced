/*
 * Persistent XPO class with no members beyond those BaseObject provides.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    public class ManditoryCounseling : BaseObject
    {
        public ManditoryCounseling(Session session) : base(session) { }
    }
}

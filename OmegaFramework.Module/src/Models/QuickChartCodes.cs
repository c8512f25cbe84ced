/*
 * Declares a persisted XPO object with no members of its own.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models
{
    public class QuickChartCodes : BaseObject
    {
        public QuickChartCodes(Session session) : base(session) { }
    }
}

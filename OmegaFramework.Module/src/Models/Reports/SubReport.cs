/*
 * Declares a persisted XPO object with no members of its own.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models.Reports
{
    public class SubReport : BaseObject
    {
        public SubReport(Session session) : base(session) { }
    }
}

/*
 * Declares a persisted XPO object with no members beyond BaseObject's.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models.Reports
{
    public class CategorizedReport : BaseObject
    {
        public CategorizedReport(Session session) : base(session) { }
    }
}

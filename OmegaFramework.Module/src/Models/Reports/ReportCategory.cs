/*
 * Declares a persisted XPO object that adds no members to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models.Reports
{
    public class ReportCategory : BaseObject
    {
        public ReportCategory(Session session) : base(session) { }
    }
}

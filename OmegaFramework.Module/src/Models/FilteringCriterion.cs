/*
 * Declares a persisted XPO object with no members beyond BaseObject's.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models
{
    public class FilteringCriterion : BaseObject
    {
        public FilteringCriterion(Session session) : base(session) { }
    }
}

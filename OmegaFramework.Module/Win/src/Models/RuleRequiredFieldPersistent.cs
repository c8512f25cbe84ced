using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace OmegaFramework.Module.Win.Models
{
    /// <summary>
    /// A stored required-field rule; exported by the case-management screens.
    /// </summary>
    public class RuleRequiredFieldPersistent : BaseObject
    {
        public RuleRequiredFieldPersistent(Session session) : base(session) { }
    }
}

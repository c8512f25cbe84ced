using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace OmegaFramework.Module.Win.Models
{
    /// <summary>
    /// A stored initial value of a member; exported by the case-management screens.
    /// </summary>
    public class InitialValue : BaseObject
    {
        public InitialValue(Session session) : base(session) { }
    }
}

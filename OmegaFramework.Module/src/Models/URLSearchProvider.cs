/*
 * Declares a persisted XPO object that has no members beyond BaseObject's.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models
{
    public class URLSearchProvider : BaseObject
    {
        public URLSearchProvider(Session session) : base(session) { }
    }
}

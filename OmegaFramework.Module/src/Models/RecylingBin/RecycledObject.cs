/*
 * Declares a persisted XPO object that has no members beyond BaseObject's.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models.RecylingBin
{
    public class RecycledObject : BaseObject
    {
        public RecycledObject(Session session) : base(session) { }
    }
}

/*
 * Declares a persisted XPO object that adds no members to its BaseObject base.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models.RecylingBin
{
    public class RecycledObjectManyToMany : BaseObject
    {
        public RecycledObjectManyToMany(Session session) : base(session) { }
    }
}

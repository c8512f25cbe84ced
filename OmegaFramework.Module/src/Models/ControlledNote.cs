/*
 * Declares a persisted XPO object with no members of its own.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models
{
    public class ControlledNote : BaseObject
    {
        public ControlledNote(Session session) : base(session) { }
    }
}

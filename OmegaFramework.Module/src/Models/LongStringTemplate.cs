/*
 * Declares a persisted XPO object that adds no members to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models
{
    public class LongStringTemplate : BaseObject
    {
        public LongStringTemplate(Session session) : base(session) { }
    }
}

/*
 * Declares a persisted XPO object that has no members of its own.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models
{
    public class EmailTemplate : BaseObject
    {
        public EmailTemplate(Session session) : base(session) { }
    }
}

/*
 * Declares a persisted XPO object that adds no members to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaContact.Module.Models
{
    public class EmailSettings : BaseObject
    {
        public EmailSettings(Session session) : base(session) { }
    }
}

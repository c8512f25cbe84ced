/*
 * Declares a persisted XPO object that adds nothing to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models
{
    public class CustomFieldsEditor : BaseObject
    {
        public CustomFieldsEditor(Session session) : base(session) { }
    }
}

/*
 * Declares a persisted XPO object that has no members beyond those of BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace OmegaFramework.Module.Models.AuditTrailModels
{
    public class AuditTrailObjectDetails : BaseObject
    {
        public AuditTrailObjectDetails(Session session) : base(session) { }
    }
}

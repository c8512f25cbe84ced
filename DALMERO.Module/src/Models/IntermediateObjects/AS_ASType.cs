/*
 * Persists one pairing of an ActivitySession with an ActivitySessionType, which lets a session
 * carry several types and a type cover several sessions. Each reference is an XPO association
 * whose name pairs it with the matching member on the other class, so setting a reference also
 * updates that class's side. Creating or deleting one record adds or removes exactly one pairing.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class AS_ASType : BaseObject
    {
        public AS_ASType(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Association("AS_ASType-ActivitySession")]
        public ActivitySession ActivitySession
        {
            get
            {
                return GetPropertyValue<ActivitySession>("ActivitySession");
            }
            set
            {
                SetPropertyValue<ActivitySession>("ActivitySession", value);
            }
        }

        [Association("AS_ASType-ActivitySessionType")]
        public ActivitySessionType ActivitySessionType
        {
            get
            {
                return GetPropertyValue<ActivitySessionType>("ActivitySessionType");
            }
            set
            {
                SetPropertyValue<ActivitySessionType>("ActivitySessionType", value);
            }
        }
    }
}

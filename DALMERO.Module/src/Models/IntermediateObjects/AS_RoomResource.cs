/*
 * Persists one pairing of an ActivitySession with a RoomResource, so a session can use several
 * room resources and a resource can serve several sessions. Both references are XPO associations
 * matched by name to members on those classes, which XPO keeps in step when either reference is
 * set.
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
    public class AS_RoomResource : BaseObject
    {
        public AS_RoomResource(Session session) : base(session) { }

        [Association("AS_RoomResource-ActivitySession")]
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

        [Association("AS_RoomResource-RoomResource")]
        public RoomResource RoomResource
        {
            get
            {
                return GetPropertyValue<RoomResource>("RoomResource");
            }
            set
            {
                SetPropertyValue<RoomResource>("RoomResource", value);
            }
        }
    }
}

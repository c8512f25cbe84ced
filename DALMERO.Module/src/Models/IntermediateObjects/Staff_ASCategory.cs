/*
 * Persists one pairing of a Staff member with an ActivitySessionTypeCategory, so a staff member
 * can be tied to several categories and a category to several staff. Both references are XPO
 * associations whose names match members on Staff and ActivitySessionTypeCategory; setting one
 * updates that side too, and deleting a record removes only this pairing.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class Staff_ASCategory : BaseObject
    {
        public Staff_ASCategory(Session session) : base(session) { }

        [Association("Staff_ASCategory-Staff")]
        public Staff Staff
        {
            get
            {
                return GetPropertyValue<Staff>("Staff");
            }
            set
            {
                SetPropertyValue<Staff>("Staff", value);
            }
        }

        [Association("Staff_ASCategory-ActivitySessionTypeCategory")]
        public ActivitySessionTypeCategory ActivitySessionTypeCategory
        {
            get
            {
                return GetPropertyValue<ActivitySessionTypeCategory>("ActivitySessionTypeCategory");
            }
            set
            {
                SetPropertyValue<ActivitySessionTypeCategory>("ActivitySessionTypeCategory", value);
            }
        }
    }
}

/*
 * Persists a named grouping of activity session types. Each category owns its types through an
 * aggregated association. It links to staff through Staff_ASCategory records, which the Staff
 * alias list reads.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl; 
using DevExpress.Xpo.Helpers;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.IntermediateObjects;
using System.Collections.Generic;
namespace DALMERO.Module.Models.Activities
{
    public class ActivitySessionTypeCategory : BaseObject
    { 
        public ActivitySessionTypeCategory(Session session) : base(session) { }

        /// <summary>
        /// Validation rules require a name and reject a name another category already has. The
        /// index speeds lookups by name.
        /// </summary>
        [RuleRequiredField]
        [Indexed]
        [RuleUniqueValue]
        public string Name
        {
            get
            {
                return ((string)(GetPropertyValue("Name")));
            }
            set
            {
                SetPropertyValue<string>("Name", value);
            }
        }

        [ManyToManyAlias("StaffLinks","Staff")]
        public XPManyToManyAliasList<Staff> Staff
        {
            get { return (XPManyToManyAliasList<Staff>)GetList<Staff>("Staff"); }
        }

        [Association("Staff_ASCategory-ActivitySessionTypeCategory", typeof(Staff_ASCategory))]
        protected IList<Staff_ASCategory> StaffLinks { get { return GetList<Staff_ASCategory>("StaffLinks"); } }

        /// <summary>
        /// Aggregated, so the types count as part of the category and are deleted along with it.
        /// Browsable(false) keeps the collection off the generated views.
        /// </summary>
        [Aggregated,
        Association("ActivitySessionTypeCategory-ActivitySessionType", typeof(ActivitySessionType))]
[System.ComponentModel.Browsable(false)]
        public XPCollection<ActivitySessionType> ActivitySessionTypes
        {
            get
            {
                return GetCollection<ActivitySessionType>("ActivitySessionTypes");
            }
        }
    }

}

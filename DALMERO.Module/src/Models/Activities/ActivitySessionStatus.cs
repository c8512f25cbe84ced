/*
 * Lookup record for the status of an activity session, with a unique name and a flag for whether
 * sessions in that status are billable.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Xpo.Helpers;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Activities
{
    public class ActivitySessionStatus : BaseObject
    {
        /// <summary>
        /// The name is indexed, must be filled, and must be unique across statuses when validated.
        /// </summary>
        [Indexed, RuleRequiredField, RuleUniqueValue]
        public string Name
        {
            get
            {
                return ((string)(GetPropertyValue("Name")));
            }
            set
            {
                SetPropertyValue("Name", value);
            }
        }

        [VisibleInListView(false)]
        public bool Billable
        {
            get
            {
                // Convert.ToBoolean maps a null stored value to false.
                return Convert.ToBoolean(GetPropertyValue("Billable"));
            }
            set
            {
                SetPropertyValue("Billable", value);
            }
        }

        public ActivitySessionStatus(Session session)
            : base(session)
        {
        }
    }
}

/*
 * Persists one user's scheduler state, keyed by the user's Guid: the displayed period, an optional
 * selected resource, the viewable resources text, the active view type and the time interval.
 * Every value is kept in XPO's property store by name rather than in fields.
 */
using System;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraScheduler;
using MilaRix.Attributes;

namespace OmegaScheduler.Models {
    [AllowBackup(false)]
    public class UserSchedulerPreferences : BaseObject {
        public UserSchedulerPreferences(Session session) : base(session) { }

        /// <summary>
        /// New records default to a 30-minute interval; other members start at their type defaults.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            this.TimeInterval = new TimeSpan(0, 30, 0);
        }

        public DateTime StartPeriod {
            // Convert.ToDateTime turns a missing value into DateTime.MinValue, so an unset period
            // reads as that value.
            get { return Convert.ToDateTime(GetPropertyValue("StartPeriod")); }
            set { SetPropertyValue("StartPeriod", value); }
        }
        public DateTime EndPeriod {
            get { return Convert.ToDateTime(GetPropertyValue("EndPeriod")); }
            set { SetPropertyValue("EndPeriod", value); }
        }
        public Guid? ResourceId {
            // Nullable, so having no selected resource is stored as null.
            get { return (Guid?)GetPropertyValue("ResourceId"); }
            set { SetPropertyValue("ResourceId", value); }
        }
        public Guid UserId {
            get { return (Guid)GetPropertyValue("UserId"); }
            set { SetPropertyValue("UserId", value); }
        }
        [Size(SizeAttribute.Unlimited)]
        public string ViewableResources {
            get { return (string)GetPropertyValue("ViewableResources"); }
            set { SetPropertyValue("ViewableResources", value); }
        }
        public SchedulerViewType ActiveViewType {
            get { return GetPropertyValue<SchedulerViewType>("ActiveViewType"); }
            set { SetPropertyValue("ActiveViewType", value); }
        }

        public TimeSpan TimeInterval {
            get { return GetPropertyValue<TimeSpan>("TimeInterval"); }
            set { SetPropertyValue("TimeInterval", value); }
        }

    }
}

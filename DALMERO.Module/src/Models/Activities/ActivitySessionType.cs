/*
 * Persists a kind of activity session as an XPO record with a name, an account number, two decimal
 * rates, four ShowIn flags and a hidden Billable flag. Each type belongs to one category. It
 * reaches funders and activity sessions through link records, and calls, stays and administrative
 * time entries through one-to-many associations. Apart from the category reference, values live in
 * XPO's own property store rather than in fields. New records get all four ShowIn flags set by
 * AfterConstruction, and other classes filter their lookups on those flags, as AdministrativeTime
 * does for its session type.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;  
using DevExpress.Persistent.Base;  
using DevExpress.ExpressApp.Model;  
using DevExpress.Xpo.Helpers;
using DALMERO.Module.Models.Calls;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Stays;
using DALMERO.Module.Models.IntermediateObjects;
using System.Collections.Generic;

namespace DALMERO.Module.Models.Activities
{
    [DefaultProperty("Name")]
    public class ActivitySessionType : BaseObject
    {
        /// <summary>
        /// Backing field for Category. It is written only through SetPropertyValue, so XPO records
        /// the change.
        /// </summary>
        ActivitySessionTypeCategory activitySessionType;

        public ActivitySessionType(Session session)
            : base(session)
        {
        }
        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database. A
        /// new type therefore starts with every ShowIn flag on, while stored records keep whatever
        /// flags were saved.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            ShowInActivity = true;
            ShowInAdministrativeActivity = true;
            ShowInCall = true;
            ShowInStay = true;
        }

        [Indexed]  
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

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string AccountNumber
        {
            get
            {
                return ((string)(GetPropertyValue("AccountNumber")));
            }
            set
            {
                SetPropertyValue<string>("AccountNumber", value);
            }
        }

        /// <summary>
        /// Convert.ToDecimal maps a null stored value to 0, so an unset rate reads as 0. It is
        /// shown and edited with two decimals, e.g. 12.5 displays as 12.50.
        /// </summary>
        [ModelDefault("DisplayFormat", "n2")]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [ModelDefault("EditMask","n2")]
        public decimal Rate
        {
            get
            {
                return Convert.ToDecimal(GetPropertyValue("Rate"));
            }
            set
            {
                SetPropertyValue<decimal>("Rate", value);
            }
        }

        /// <summary>
        /// Stored like Rate but formatted to four decimals, e.g. 0.125 displays as 0.1250. It also
        /// reads 0 when unset.
        /// </summary>
        [VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "n4")]
        [ModelDefault("EditMask", "n4")]
        [VisibleInListView(false)]
        public decimal RateUnit
        {
            get
            {
                return Convert.ToDecimal(GetPropertyValue("RateUnit"));
            }
            set
            {
                SetPropertyValue<decimal>("RateUnit", value);
            }
        }

        /// <summary>
        /// The ShowIn flags are hidden from list and lookup views but editable in the detail view.
        /// Other classes use them as lookup filters: AdministrativeTime.SessionType, for one, lists
        /// only types with ShowInAdministrativeActivity set.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public bool ShowInCall
        {
            get
            {
                return GetPropertyValue<bool>("ShowInCall");
            }
            set
            {
                SetPropertyValue<bool>("ShowInCall", value);
            }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool ShowInActivity
        {
            get
            {
                return GetPropertyValue<bool>("ShowInActivity");
            }
            set
            {
                SetPropertyValue<bool>("ShowInActivity", value);
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public bool ShowInStay
        {
            get
            {
                return GetPropertyValue<bool>("ShowInStay");
            }
            set
            {
                SetPropertyValue<bool>("ShowInStay", value);
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public bool ShowInAdministrativeActivity
        {
            get
            {
                return GetPropertyValue<bool>("ShowInAdministrativeActivity");
            }
            set
            {
                SetPropertyValue<bool>("ShowInAdministrativeActivity", value);
            }
        }

        /// <summary>
        /// Hidden from list, lookup and detail views alike.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        public bool Billable
        {
            get
            {
                return GetPropertyValue<bool>("Billable");
            }
            set
            {
                SetPropertyValue<bool>("Billable", value);
            }
        }

        /// <summary>
        /// Many side of the "ActivitySessionType-Call" association, holding the calls linked to
        /// this type. It is hidden from all views.
        /// </summary>
        [Association("ActivitySessionType-Call", typeof(Call))]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public XPCollection<Call> Call
        {
            get
            {
                return GetCollection<Call>("Call");
            }
        }

        /// <summary>
        /// Many-to-many view over ActivityLinks. The alias list reads the ActivitySession member of
        /// each AS_ASType link record.
        /// </summary>
        [VisibleInDetailView(false)]
        [ManyToManyAlias("ActivityLinks","ActivitySession")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public XPManyToManyAliasList<ActivitySession> ActivitySession
        {
            get
            {
                return (XPManyToManyAliasList<ActivitySession>)GetList<ActivitySession>("ActivitySession");
            }
        }

        /// <summary>
        /// Protected link collection behind ActivitySession. It must keep this name, because the
        /// alias attribute above refers to it by the string "ActivityLinks".
        /// </summary>
        [Association("AS_ASType-ActivitySessionType", typeof(AS_ASType))]
        protected IList<AS_ASType> ActivityLinks { get { return GetList<AS_ASType>("ActivityLinks"); } }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [Association("ActivitySessionType-Stay", typeof(Stay))]
        [VisibleInDetailView(false)]
        public XPCollection<Stay> Stay
        {
            get
            {
                return GetCollection<Stay>("Stay");
            }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [Association("ActivitySessionType-AdministrativeTime", typeof(AdministrativeTime))]
        public XPCollection<AdministrativeTime> AdministrativeTime
        {
            get
            {
                return GetCollection<AdministrativeTime>("AdministrativeTime");
            }
        }

        /// <summary>
        /// Many-to-one side of the category association. The category holds its types as an
        /// aggregated collection, so deleting a category also deletes its types.
        /// </summary>
        [Association("ActivitySessionTypeCategory-ActivitySessionType", typeof(ActivitySessionTypeCategory))]
        public ActivitySessionTypeCategory Category
        {
            get { return activitySessionType; }
            set { SetPropertyValue("Category", ref activitySessionType, value); }
        }

        /// <summary>
        /// Funders reached through the FunderActivitySessionType records in FunderLinks, read via
        /// each link's Funder member.
        /// </summary>
        [ManyToManyAlias("FunderLinks", "Funder")]
        public XPManyToManyAliasList<Funder> Funder
        {
            get
            {
                return (XPManyToManyAliasList<Funder>)GetList<Funder>("Funder");
            }
        }

        [Association("FunderActivitySessionType-ActivitySessionType", typeof(FunderActivitySessionType))]
        protected IList<FunderActivitySessionType> FunderLinks { get { return GetList<FunderActivitySessionType>("FunderLinks"); } }
    }
}

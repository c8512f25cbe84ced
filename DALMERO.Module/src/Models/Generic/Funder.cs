/*
 * Persistent funder record holding a Name and six many-to-many lists. Each list pairs a public
 * alias list of the target type with a protected collection of link objects. Code adds or removes
 * targets through the public list, and XPO creates or deletes the matching link objects. The
 * protected collections exist only to carry the associations. Each association string must equal
 * the one declared on the matching link class, or XPO cannot join the two ends.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    /// <summary>
    /// A funding agency, and the activity, call and stay types it pays for.
    /// </summary>
    [DefaultProperty("Name")]
    public class Funder : BaseObject
    {
        /// <summary>
        /// XPO calls this constructor with the session that loads or creates the object. Every
        /// Funder is bound to that one Session, and its lists load through it.
        /// </summary>
        public Funder(Session session) : base(session) { }

        /// <summary>
        /// DefaultProperty makes this Name the text shown for a Funder in lookups and captions. The
        /// value sits in XPO's property store keyed by the string passed to the accessors, so that
        /// string must equal the property name.
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// The first ManyToManyAlias argument names the protected link collection declared below
        /// it. The second names the property on the link class that points at the target. Renaming
        /// either side without the other breaks the alias.
        /// </summary>
        [ManyToManyAlias("ActivitySessionTypeLinks", "ActivitySessionType")]
        public XPManyToManyAliasList<ActivitySessionType> ActivitySessionType
        {
            get { return (XPManyToManyAliasList<ActivitySessionType>)GetList<ActivitySessionType>("ActivitySessionType"); }
        }

        /// <summary>
        /// The element type is passed explicitly because the property is declared as IList rather
        /// than XPCollection, so XPO cannot read the link class from the signature.
        /// </summary>
        [Association("FunderActivitySessionType-Funder", typeof(FunderActivitySessionType))]
        protected IList<FunderActivitySessionType> ActivitySessionTypeLinks { get { return GetList<FunderActivitySessionType>("ActivitySessionTypeLinks"); } }

        [ManyToManyAlias("AdministrativeTimeTypeLinks", "AdministrativeTimeType")]
        public XPManyToManyAliasList<AdministrativeTimeType> AdministrativeTimeType
        {
            get { return (XPManyToManyAliasList<AdministrativeTimeType>)GetList<AdministrativeTimeType>("AdministrativeTimeType"); }
        }

        /// <summary>
        /// This association string follows a shorter pattern than its siblings. Whatever its form,
        /// FunderAdminType must declare the identical string for XPO to pair the two ends.
        /// </summary>
        [Association("FunderAdminType-Funder", typeof(FunderAdminType))]
        protected IList<FunderAdminType> AdministrativeTimeTypeLinks { get { return GetList<FunderAdminType>("AdministrativeTimeTypeLinks"); } }

        [ManyToManyAlias("OutreachTypeLinks", "OutreachType")]
        public XPManyToManyAliasList<OutreachType> OutreachType
        {
            get { return (XPManyToManyAliasList<OutreachType>)GetList<OutreachType>("OutreachType"); }
        }

        [Association("FunderOutreachType-Funder", typeof(FunderOutreachType))]
        protected IList<FunderOutreachType> OutreachTypeLinks { get { return GetList<FunderOutreachType>("OutreachTypeLinks"); } }

        [ManyToManyAlias("TrainingTimeTypeLinks", "TrainingTimeType")]
        public XPManyToManyAliasList<TrainingTimeType> TrainingTimeType
        {
            get { return (XPManyToManyAliasList<TrainingTimeType>)GetList<TrainingTimeType>("TrainingTimeType"); }
        }

        [Association("FunderTrainingTimeType-Funder", typeof(FunderTrainingTimeType))]
        protected IList<FunderTrainingTimeType> TrainingTimeTypeLinks { get { return GetList<FunderTrainingTimeType>("TrainingTimeTypeLinks"); } }

        [ManyToManyAlias("VolunteerTimeTypeLinks", "VolunteerTimeType")]
        public XPManyToManyAliasList<VolunteerTimeType> VolunteerTimeType
        {
            get { return (XPManyToManyAliasList<VolunteerTimeType>)GetList<VolunteerTimeType>("VolunteerTimeType"); }
        }

        [Association("FunderVolunteerTimeType-Funder", typeof(FunderVolunteerTimeType))]
        protected IList<FunderVolunteerTimeType> VolunteerTimeTypeLinks { get { return GetList<FunderVolunteerTimeType>("VolunteerTimeTypeLinks"); } }

        [ManyToManyAlias("CallTypeLinks", "CallType")]
        public XPManyToManyAliasList<CallType> CallType
        {
            get { return (XPManyToManyAliasList<CallType>)GetList<CallType>("CallType"); }
        }

        [Association("FunderCallType-Funder", typeof(FunderCallType))]
        protected IList<FunderCallType> CallTypeLinks { get { return GetList<FunderCallType>("CallTypeLinks"); } }

        [ManyToManyAlias("StayTypeLinks", "StayType")]
        public XPManyToManyAliasList<StayType> StayType
        {
            get { return (XPManyToManyAliasList<StayType>)GetList<StayType>("StayType"); }
        }

        [Association("FunderStayType-Funder", typeof(FunderStayType))]
        protected IList<FunderStayType> StayTypeLinks { get { return GetList<FunderStayType>("StayTypeLinks"); } }
    }
}

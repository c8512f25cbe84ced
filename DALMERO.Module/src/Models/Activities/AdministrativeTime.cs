/*
 * Persists a block of administrative time as an Activity subclass, with an administrative type,
 * program type, funder, source, session type and booked rooms. Saving first runs a room conflict
 * check through RoomResource.CheckForConflict, which can abort the save. It then rebuilds Subject
 * from the class caption and the administrative type. Funder and AdministrativeType filter each
 * other's lookup lists, and new records get a fresh AdditionalFields object.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Calls;
using System.ComponentModel;
using MilaRix.Attributes; 
using MilaRix.Utils;

namespace DALMERO.Module.Models.Activities
{
    [VisibleInReports(true)]
    [DefaultProperty("Subject")]
    [AllowBackup(true)]
    [NavigationItem(false)]
    public class AdministrativeTime : Activity
    {
        Funder _Funder;
        public AdministrativeTime(Session session)
            : base(session)
        {

        }

        /// <summary>
        /// Unless ConflictChecker.AllowConflicts is set, each booked room is asked whether this
        /// entry clashes with its bookings. The first clash throws InvalidOperationException, with
        /// the localized ConflictDetected message formatted with that room. The save then fails
        /// before Subject is touched.
        /// </summary>
        protected override void OnSaving()
        {
            if (!ConflictChecker.AllowConflicts)
            {
                foreach (RoomResource roomResource in RoomResource)
                {
                    if (roomResource.CheckForConflict(this))
                    {
                        throw new InvalidOperationException(String.Format(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages", "ConflictDetected"), roomResource));
                    }
                }
            }
            // Recomputed on every save, so a manual edit of Subject does not survive saving.
            Subject = GetSubject();
            base.OnSaving();
        }

        /// <summary>
        /// AfterConstruction runs only for new objects. Each new entry gets its own
        /// AdditionalFields created in the same session, while loaded entries keep their stored
        /// one.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            AdditionalFields = new AdditionalFields(Session);
        }

        public ProgramType ProgramType
        {
            get
            {
                return GetPropertyValue<ProgramType>("ProgramType");
            }
            set
            {
                SetPropertyValue<ProgramType>("ProgramType", value);
            }
        }
         
        /// <summary>
        /// Lookup filter. With no administrative type chosen, 'Oid is not null' matches every
        /// funder; otherwise only funders whose AdministrativeTimeType collection contains the
        /// chosen type are listed.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [DataSourceCriteria("Iif('@This.AdministrativeType' == null, Oid is not null, AdministrativeTimeType[Oid = '@This.AdministrativeType.Oid'])")]
        public Funder Funder
        {
            get { return _Funder; }
            set { SetPropertyValue("Funder", ref _Funder, value); }
        }

        /// <summary>
        /// Mirror filter for the type lookup. With a funder chosen, only types whose Funder list
        /// holds it are offered; with none, every type is.
        /// </summary>
        [DataSourceCriteria("Iif('@This.Funder' == null, Oid is not null, Funder[Oid = '@This.Funder.Oid'])")]
        public AdministrativeTimeType AdministrativeType
        {
            get
            {
                return (AdministrativeTimeType)GetPropertyValue("AdministrativeType");
            }
            set
            {
                SetPropertyValue<AdministrativeTimeType>("AdministrativeType", value);
            }
        }

        /// <summary>
        /// Yields "&lt;class caption&gt; - &lt;administrative type&gt;". With no type set,
        /// String.Format writes the null argument as empty, leaving a trailing " - ".
        /// </summary>
        string GetSubject()
        {
            return String.Format("{0} - {1}", DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(GetType().FullName), AdministrativeType);
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public Source Source
        {
            get { return GetPropertyValue<Source>("Source"); }
            set { SetPropertyValue("Source", value); }
        }

        [Association("AdministrativeTime-RoomResource", typeof(RoomResource))]
        public XPCollection<RoomResource> RoomResource
        {
            get { return GetCollection<RoomResource>("RoomResource"); }
        }

        /// <summary>
        /// The lookup lists only session types with ShowInAdministrativeActivity set. The
        /// association places this entry in that type's AdministrativeTime collection.
        /// </summary>
        [Association("ActivitySessionType-AdministrativeTime",typeof(ActivitySessionType))]
        [DataSourceCriteria("ShowInAdministrativeActivity = true")]
        public ActivitySessionType SessionType
        {
            get
            {
                return GetPropertyValue<ActivitySessionType>("SessionType");
            }
            set
            {
                SetPropertyValue<ActivitySessionType>("SessionType", value);
            }
        }
    }

}

/*
 * Persists one call record: who called, the linked client, the reasons, referral sources and
 * destinations, notes, outcome and timing. A new call creates its own AdditionalFields and stamps
 * the start with the current time. It also looks up the Staff record whose UserName matches the
 * signed-in user, to fill in CreatedBy and Program. Start, end and duration in minutes are kept in
 * step by the OnChanged override and the Duration setter, but only outside loading and saving.
 * CallStartTime and CallEndTime are alternate views of the stored CallStartDate and CallEndDate
 * values. A class-level rule warns when Duration is not above zero.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using OmegaAddresses.Models;
using OmegaDrawing;
using OmegaPhones.Models;
using OmegaConfigurationServerUtils;
using MilaRix;
using MilaRix.Attributes;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.IntermediateObjects;
using DALMERO.Module.Models.Staffing;

namespace DALMERO.Module.Models.Calls
{
    [ImageName("CrisisCall")]
    [DefaultClassOptions]
    [RuleCriteria("Duration > 0", CustomMessageTemplate = "The duration should be longer than 0 minutes",
        UsedProperties = "Duration", ResultType = ValidationResultType.Warning)]
    [AllowBackup(true)]
    public class Call : BaseObject
    {
        private string _FirstName;
        private string _LastName;
        private DateTime _DateOfBirth;
        private bool _DateOfBirthEstimated;
        private Gender _Gender;
        private Race _Race;
        private EthnicOrigin _EthnicOrigin;
        private Language _Language;
        private GenericAddress _Address;
        private MaritalStatus _MaritalStatus;
        private string _Dependents;
        private GenericPerson client;
        private Funder _Funder;
        private string _ReasonForIntake;
        private string _PhysicalInjury;
        private string _MedicalAttentionProvided;
        private string _PhysicalConditionImpactingService;
        /// <summary>
        /// Backing field for Duration, stored in the "Duration" column. OnChanged and the Duration
        /// setter write it directly rather than through the property, so the Duration setter's own
        /// end-time recalculation is not re-entered.
        /// </summary>
        [Persistent("Duration")] private int duration;
        private GenericCounty _County;

        public Call(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database, so
        /// these defaults never overwrite stored values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // The AdditionalFields object is created in the same session as the call and is
            // aggregated by it, so it belongs to this call.
            AdditionalFields = new AdditionalFields(Session);
            // Setting the start raises OnChanged for "CallStartDate". With duration still 0, that
            // sets CallEndTime to the same instant, which in turn recomputes duration as 0.
            CallStartDate = DateTime.Now;

            // If no Staff has a UserName matching the current security user, FindObject returns
            // null and CreatedBy and Program are left empty.
            Staff staff =
                Session.FindObject<Staff>(new BinaryOperator("UserName", AppHelper.Application.Security.UserName));
            
            if (staff != null)
            {
                CreatedBy = staff;
                Program = staff.ProgramType;
            }
        }

        /// <summary>
        /// Keeps the start, the end and the stored minute count consistent whenever one of the time
        /// properties reports a change.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            // Skipped while XPO is loading or saving, so stored start, end and duration values are
            // taken as they are and not recalculated.
            if (!IsLoading && !IsSaving)
            {
                // Moving the start keeps the current duration and shifts the end. For example, a
                // start of 9:00 with a duration of 30 gives an end of 9:30.
                if (propertyName == "CallStartTime" || propertyName == "CallStartDate")
                {
                    // A start that reads as DateTime.MinValue is treated as unset, and the end is
                    // left alone.
                    if (CallStartTime != DateTime.MinValue)
                    {
                        // Setting the end raises a "CallEndDate" change, which re-enters this
                        // method and recomputes duration. Because the end is start plus whole
                        // minutes, that gives back the same minute count.
                        CallEndTime = CallStartTime.AddMinutes(duration);
                    }
                }

                // Moving the end recomputes the minutes between start and end. For example, 9:00
                // to 10:15 gives 75. An end before the start gives a negative value, which the
                // class rule reports.
                if (propertyName == "CallEndTime" || propertyName == "CallEndDate")
                {
                    // Convert.ToInt32 rounds to the nearest whole minute, with halves going to the
                    // even number, so 74.5 minutes becomes 74.
                    duration = Convert.ToInt32(CallEndTime.Subtract(CallStartTime).TotalMinutes);
                    // The field is written directly, so this change notification lets bound
                    // editors and DurationInHours see the new value.
                    OnChanged("Duration");
                }
            }
        }

        public string FirstName
        {
            get { return _FirstName; }
            set { SetPropertyValue("FirstName", ref _FirstName, value); }
        }

        public string LastName
        {
            get { return _LastName; }
            set { SetPropertyValue("LastName", ref _LastName, value); }
        }

        public DateTime DateOfBirth
        {
            get { return _DateOfBirth; }
            set { SetPropertyValue("DateOfBirth", ref _DateOfBirth, value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public bool DateOfBirthEstimated
        {
            get { return _DateOfBirthEstimated; }
            set { SetPropertyValue("DateOfBirthEstimated", ref _DateOfBirthEstimated, value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [NonPersistent]
        [VisibleInListView(false)]
        [NonCloneable]
        public Int32 EstimatedAge
        {
            get
            {
                if (DateOfBirth != DateTime.MinValue)
                {
                    // Whole years are taken as days divided by 365, truncated. For example, 3,660
                    // days gives 10.
                    return (Int32) (DateTime.Now.Subtract(DateOfBirth).TotalDays/365);
                    
                }
                else
                {
                    // An unset date of birth reads as age 0.
                    return 0;
                }
            }
            set
            {
                // Ignored during load and save, so a stored date of birth is never replaced by an
                // estimate.
                if (!IsLoading && !IsSaving)
                {
                    if (value < 0)
                    {
                        // A negative age is clamped to 0, which gives today's date.
                        value = 0;
                    }
                    // Entering 40 sets the birth date to today's date 40 years back. Reading it
                    // back gives about 14,610 days, and 14,610 / 365 truncates to 40, so the value
                    // round-trips.
                    DateOfBirth = DateTime.Today.AddYears(value * -1);
                    DateOfBirthEstimated = true;
                }
            }
        }

        public Gender Gender
        {
            get { return _Gender; }
            set { SetPropertyValue("Gender", ref _Gender, value); }
        }

        public Race Race
        {
            get { return _Race; }
            set { SetPropertyValue("Race", ref _Race, value); }
        }

        public EthnicOrigin EthnicOrigin
        {
            get { return _EthnicOrigin; }
            set { SetPropertyValue("EthnicOrigin", ref _EthnicOrigin, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        public Language Language
        {
            get { return _Language; }
            set { SetPropertyValue("Language", ref _Language, value); }
        }

        /// <summary>
        /// Aggregated, so the address is owned by this call and goes with it when the call is
        /// deleted.
        /// </summary>
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        [Aggregated]
        public GenericAddress Address
        {
            get { return _Address; }
            set { SetPropertyValue("Address", ref _Address, value); }
        }

        public MaritalStatus MaritalStatus
        {
            get { return _MaritalStatus; }
            set { SetPropertyValue("MaritalStatus", ref _MaritalStatus, value); }
        }

        [Size(512)]
        public string Dependents
        {
            get { return _Dependents; }
            set { SetPropertyValue("Dependents", ref _Dependents, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public Staff CreatedBy
        {
            get { return GetPropertyValue<Staff>("CreatedBy"); }
            set { SetPropertyValue("CreatedBy", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public ProgramType Program
        {
            get { return GetPropertyValue<ProgramType>("Program"); }
            set { SetPropertyValue("Program", value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public Source Source
        {
            get { return GetPropertyValue<Source>("Source"); }
            set { SetPropertyValue("Source", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public ActivitySessionStatus Status
        {
            get { return (ActivitySessionStatus) GetPropertyValue("Status"); }
            set { SetPropertyValue("Status", value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string CallerEmail
        {
            get { return GetPropertyValue<string>("CallerEmail"); }
            set { SetPropertyValue("CallerEmail", value); }
        }

        [ModelDefault("EditMask", "hh:mm tt")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "{0: h:mm tt}")]
        public DateTime CallStartTime
        {
            // Reads and writes the same stored "CallStartDate" value as CallStartDate. Only the
            // time-of-day mask and format differ. A null stored value converts to
            // DateTime.MinValue.
            get { return Convert.ToDateTime(GetPropertyValue("CallStartDate")); }
            set { SetPropertyValue("CallStartDate", value); }
        }

        [VisibleInLookupListView(true)]
        [VisibleInListView(true)]
        public DateTime CallStartDate
        {
            get { return Convert.ToDateTime(GetPropertyValue("CallStartDate")); }
            set { SetPropertyValue("CallStartDate", value); }
        }

        [ModelDefault("EditMask", "hh:mm tt")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "{0: h:mm tt}")]
        public DateTime CallEndTime
        {
            // Same storage as CallEndDate, shown as a time of day. Because this setter skips
            // CallEndDate's midnight check, a time set here is stored as it is.
            get { return Convert.ToDateTime(GetPropertyValue("CallEndDate")); }
            set { SetPropertyValue("CallEndDate", value); }
        }

        [VisibleInListView(true)]
        [VisibleInLookupListView(true)]
        public DateTime CallEndDate
        {
            get { return Convert.ToDateTime(GetPropertyValue("CallEndDate")); }
            set
            {
                // A value exactly equal to today's midnight, as a date-only pick of today would
                // be, is replaced with the current time. For example, picking today at 14:05
                // stores 14:05, and OnChanged then derives duration from the start.
                if (value == DateTime.Today)
                {
                    value = DateTime.Now;
                }
                SetPropertyValue("CallEndDate", value);
            }
        }

        [Association("GenericPerson-Call", typeof(GenericPerson))]
        public GenericPerson Client
        {
            get { return client; }
            set
            {
                // The association keeps the client's own Call collection in step with this
                // reference.
                SetPropertyValue("Client", ref client, value);

                if (!IsLoading && !IsSaving)
                {
                    // The name is copied only when the call's name is still null. An empty string
                    // counts as filled in, and clearing the client leaves the copied names in
                    // place.
                    if (FirstName == null && value != null)
                    {
                        FirstName = value.FirstName;
                    }

                    if (LastName == null && value != null)
                    {
                        LastName = value.LastName;
                    }
                }
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public AllegedAbuser AllegedAbuser
        {
            get { return (AllegedAbuser) GetPropertyValue("AllegedAbuser"); }
            set { SetPropertyValue("AllegedAbuser", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string CallerName
        {
            // Read-only. It is built from the current FirstName and LastName each time it is read.
            get { return ObjectFormatter.Format("{FirstName} {LastName}", this); }
        }

        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [DataSourceCriteria(
            "Iif('@This.CallType' == null, Oid is not null, CallType[Oid = '@This.CallType.Oid'])")]
        public Funder Funder
        {
            get { return _Funder; }
            set { SetPropertyValue("Funder", ref _Funder, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [DataSourceCriteria(
            "Iif('@This.Funder' == null, Oid is not null, Funder[Oid = '@This.Funder.Oid'])")]
        public CallType CallType
        {
            get { return (CallType) GetPropertyValue("CallType"); }
            set
            {
                SetPropertyValue("CallType", value);

                // Runs only for user edits of a type that has a non-empty template. Changing the
                // type more than once appends each template in turn rather than replacing the
                // earlier text.
                if (!IsLoading && !IsSaving && value != null &&
                    !string.IsNullOrEmpty(value.CallNotesTemplate))
                {
                    // When CallNotes is null, string concatenation treats it as empty, so the
                    // notes become just the template.
                    CallNotes += value.CallNotesTemplate;
                }
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public AllegedAbuserRelationship AllegedAbuserRelationship
        {
            get { return (AllegedAbuserRelationship) GetPropertyValue("AllegedAbuserRelationship"); }
            set { SetPropertyValue("AllegedAbuserRelationship", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public ReferralSource ReferralSource
        {
            get { return (ReferralSource) GetPropertyValue("ReferralSource"); }
            set { SetPropertyValue("ReferralSource", value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public ReferralSource SecondaryReferralSource
        {
            get { return (ReferralSource) GetPropertyValue("SecondaryReferralSource"); }
            set { SetPropertyValue("SecondaryReferralSource", value); }
        }

        /// <summary>
        /// This collection and AdditionalReferralSources use different association names, so they
        /// hold separate sets of links to ReferralSource.
        /// </summary>
        [Association("Call-ReferralSources", typeof(ReferralSource))]
        [VisibleInDetailView(false)]
        public XPCollection<ReferralSource> ReferralSources
        {
            get { return GetCollection<ReferralSource>("ReferralSources"); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [Association("Call-ReferralSource", typeof(ReferralSource))]
        [VisibleInListView(false)]
        public XPCollection<ReferralSource> AdditionalReferralSources
        {
            get { return GetCollection<ReferralSource>("AdditionalReferralSources"); }
        }

        [Association("Call-Abuse", typeof(Abuse))]
        public XPCollection<Abuse> Abuse
        {
            get { return GetCollection<Abuse>("Abuse"); }
        }

        [VisibleInListView(false)]
        [Size(-1)]
        [VisibleInLookupListView(false)]
        public string CallNotes
        {
            get { return (string) GetPropertyValue("CallNotes"); }
            set { SetPropertyValue("CallNotes", value); }
        }

        [Size(-1)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string CallOutcome
        {
            get { return (string) GetPropertyValue("CallOutcome"); }
            set { SetPropertyValue("CallOutcome", value); }
        }

        [Size(1024)]
        public string ReasonForIntake
        {
            get { return _ReasonForIntake; }
            set { SetPropertyValue("ReasonForIntake", ref _ReasonForIntake, value); }
        }

        [Size(1024)]
        public string PhysicalInjury
        {
            get { return _PhysicalInjury; }
            set { SetPropertyValue("PhysicalInjury", ref _PhysicalInjury, value); }
        }

        [Size(1024)]
        public string MedicalAttentionProvided
        {
            get { return _MedicalAttentionProvided; }
            set { SetPropertyValue("MedicalAttentionProvided", ref _MedicalAttentionProvided, value); }
        }

        [Size(1024)]
        public string PhysicalConditionImpactingService
        {
            get { return _PhysicalConditionImpactingService; }
            set { SetPropertyValue("PhysicalConditionImpactingService", ref _PhysicalConditionImpactingService, value); }
        }

        /// <summary>
        /// Presents the ReferralDestination of each CallReferralDestination link object as a plain
        /// list. The links themselves are kept in ReferralDestinationLinks.
        /// </summary>
        [ManyToManyAlias("ReferralDestinationLinks", "ReferralDestination")]
        public XPManyToManyAliasList<ReferralDestination> ReferralDestinations
        {
            get
            {
                return
                    ((XPManyToManyAliasList<ReferralDestination>) (GetList<ReferralDestination>("ReferralDestinations")));
            }
        }

        /// <summary>
        /// Protected link collection behind ReferralDestinations. Callers edit destinations through
        /// the alias list instead.
        /// </summary>
        [Association("CallReferralDestination-Call", typeof(CallReferralDestination))]
        protected IList<CallReferralDestination> ReferralDestinationLinks
        {
            get { return GetList<CallReferralDestination>("ReferralDestinationLinks"); }
        }


        /// <summary>
        /// Same alias pattern as ReferralDestinations, over the CallCallReason links in
        /// CallReasonLinks.
        /// </summary>
        [ManyToManyAlias("CallReasonLinks", "CallReason")]
        public XPManyToManyAliasList<CallReason> CallReasons
        {
            get { return ((XPManyToManyAliasList<CallReason>) (GetList<CallReason>("CallReasons"))); }
        }

        [Association("CallCallReason-Call", typeof(CallCallReason))]
        protected IList<CallCallReason> CallReasonLinks
        {
            get { return GetList<CallCallReason>("CallReasonLinks"); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string PhoneNumber
        {
            get { return (string) GetPropertyValue("PhoneNumber"); }
            set { SetPropertyValue("PhoneNumber", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string PreviousInvolvement
        {
            get { return (string) GetPropertyValue("PreviousInvolvement"); }
            set { SetPropertyValue("PreviousInvolvement", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool SpaceNotAvailable
        {
            get { return Convert.ToBoolean(GetPropertyValue("SpaceNotAvailable")); }
            set { SetPropertyValue("SpaceNotAvailable", value); }
        }

        [VisibleInListView(false)]
        [ExpandObjectMembers(ExpandObjectMembers.Always)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [Aggregated]
        public AdditionalFields AdditionalFields
        {
            get { return (AdditionalFields) GetPropertyValue("AdditionalFields"); }
            set { SetPropertyValue("AdditionalFields", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public bool FirstAbusiveEvent
        {
            get { return Convert.ToBoolean(GetPropertyValue("FirstAbusiveEvent")); }
            set { SetPropertyValue("FirstAbusiveEvent", value); }
        }

        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        [VisibleInLookupListView(false)]
        [Aggregated]
        public GenericPhone PhoneNumbers
        {
            get { return GetPropertyValue<GenericPhone>("PhoneNumbers"); }
            set { SetPropertyValue("PhoneNumbers", value); }
        }

        /// <summary>
        /// PersistentAlias maps the property onto the stored field, so criteria and sorting can use
        /// Duration. ImmediatePostData sends edits to the object straight away, so the end time
        /// updates in the view.
        /// </summary>
        [PersistentAlias("duration")]
        [VisibleInLookupListView(false)]
        [ImmediatePostData]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public int Duration
        {
            get { return duration; }
            set
            {
                // A new duration moves the end, not the start. For example, a start of 9:00 with
                // 45 minutes sets the end to 9:45. Outside load and save, that end change also
                // runs the OnChanged recalculation.
                CallEndTime = CallStartTime.AddMinutes(value);
                if (CallEndTime != DateTime.MinValue)
                {
                    // The stored minutes are taken from the actual start and end rather than
                    // copied from the input, so the two always agree.
                    duration = Convert.ToInt32(CallEndTime.Subtract(CallStartTime).TotalMinutes);
                }
                else
                {
                    // An end that still reads as unset stores 0 minutes.
                    duration = 0;
                }
                // DurationInHours is computed from Duration and has no storage of its own, so its
                // change is raised here.
                OnChanged("DurationInHours");
            }
        }

        [ModelDefault("EditMask", "n2")]
        [ModelDefault("DisplayFormat", "{0:n2}")]
        [VisibleInListView(false)]
        [NonPersistent]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [ImmediatePostData]
        public decimal DurationInHours
        {
            // Minutes are divided by 60 and rounded to two places. For example, 75 gives 1.25 and
            // 20 gives 0.33.
            get { return Math.Round(Duration/(decimal) 60.0, 2); }
            set
            {
                // Ignored while loading or saving, so only user edits reach Duration.
                if (!IsSaving && !IsLoading)
                {
                    // Hours are turned back into whole minutes. For example, 0.33 hours gives
                    // 19.8, which rounds to 20, so a displayed value round-trips.
                    Duration = Convert.ToInt32(value*60);
                }
            }
        }

        /// <summary>
        /// Aggregated collections such as this one, CallForms, WaitingListEntry and FileAttachments
        /// are owned by the call and are deleted with it.
        /// </summary>
        [Association("Call-CallDateTime", typeof(CallDateTime))]
        [Aggregated]
        public XPCollection<CallDateTime> CallDateTime
        {
            get { return GetCollection<CallDateTime>("CallDateTime"); }
        }

        [Association("Call-CallForms", typeof(CallForm))]
        [Aggregated]
        public XPCollection<CallForm> CallForms
        {
            get { return GetCollection<CallForm>("CallForms"); }
        }

        [VisibleInDetailView(false)]
        [Association("Call-WaitingListEntry", typeof(WaitingListEntry))]
        [Aggregated]
        public XPCollection<WaitingListEntry> WaitingListEntry
        {
            get { return GetCollection<WaitingListEntry>("WaitingListEntry"); }
        }

        [VisibleInLookupListView(false)]
        [DataSourceCriteria("ShowInCall = true")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [Association("ActivitySessionType-Call", typeof(ActivitySessionType))]
        public ActivitySessionType SessionType
        {
            get { return GetPropertyValue<ActivitySessionType>("SessionType"); }
            set { SetPropertyValue("SessionType", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public GenericCounty County
        {
            get { return _County; }
            set { SetPropertyValue("County", ref _County, value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public ServiceLocation ServiceLocation
        {
            get { return (ServiceLocation) GetPropertyValue("ServiceLocation"); }
            set { SetPropertyValue("ServiceLocation", value); }
        }
        
        [Aggregated]
        [Association("Call-FileAttachment", typeof(FileAttachment))]
        [NonCloneable]
        public XPCollection<FileAttachment> FileAttachments
        {
            get
            {
                return GetCollection<FileAttachment>("FileAttachments");
            }
        }
    }
}

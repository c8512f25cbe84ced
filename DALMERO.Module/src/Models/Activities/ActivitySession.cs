/*
 * Holds a scheduled activity session: its staff resources, rooms, clients, topics and forms, plus
 * lookup lists that limit which session types and funders can be picked. Choosing a Funder,
 * changing Resources or changing StaffMember reloads SessionFilter, and choosing a SessionType
 * reloads FunderFilter, so each picker's list follows the other choices. Before each save, the
 * Subject and SessionTopicList text are rebuilt from the current links. SplitActivity turns a
 * session with several clients into one session per client, and all of them share one
 * SplitActivityID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;

using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.IntermediateObjects;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.ResponseSets;
                       
namespace DALMERO.Module.Models.Activities
{
    [DefaultProperty("Subject")]
    [VisibleInReports]
    [ImageName("BO_Scheduler")]
    [NavigationItem(false)]
    [MilaRix.Attributes.AllowBackup(true)]
    public class ActivitySession : Activity
    {
        /// <summary>
        /// Filled in OnDeleting with the person behind each client link at the moment of deletion.
        /// </summary>
        [NonPersistent]
        private List<GenericPerson> deletedGP;

        public ActivitySession(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// AfterConstruction runs for newly created objects, not for loaded ones, so each new
        /// session gets its own AdditionalFields created in the same Session.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.AdditionalFields = new AdditionalFields(this.Session);
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Attached on load so that adding or removing a staff resource reloads SessionFilter
            // through Resources_CollectionChanged.
            Resources.CollectionChanged += Resources_CollectionChanged;   
        }

        /// <summary>
        /// Shared by a session and the sessions cloned from it in SplitActivity; it stays
        /// Guid.Empty until a split happens.
        /// </summary>
        private Guid _SplitActivityID;
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public Guid SplitActivityID
        {
            get { return _SplitActivityID; }
            set { SetPropertyValue("SplitActivityID", ref _SplitActivityID, value); }
        }

        private MethodOfContact _MethodOfContact;
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]  
        public MethodOfContact MethodOfContact
        {
            get { return _MethodOfContact; }
            set { SetPropertyValue("MethodOfContact", ref _MethodOfContact, value); }
        }

        private bool _SpaceNotAvailable;
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public bool SpaceNotAvailable
        {
            get
            {
                return _SpaceNotAvailable;
            }
            set
            {
                SetPropertyValue("SpaceNotAvailable", ref _SpaceNotAvailable, value);
            }
        }

        
        private ServiceLevelType _ServiceLevelType;
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)] 
        public ServiceLevelType ServiceLevelType
        {
            get { return _ServiceLevelType; }
            set { SetPropertyValue("ServiceLevelType", ref _ServiceLevelType, value); }
        }

        private ServiceLevelReason _ServiceLevelReason;
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)] 
        public ServiceLevelReason ServiceLevelReason
        {
            get { return _ServiceLevelReason; }
            set { SetPropertyValue("ServiceLevelReason", ref _ServiceLevelReason, value); }
        }

        private UrbanRural _UrbanRural;
        public UrbanRural UrbanRural
        {
            get { return _UrbanRural; }
            set { SetPropertyValue("UrbanRural", ref _UrbanRural, value); }
        }

        /// <summary>
        /// Subject and SessionTopicList are derived from the current links, and they are set before
        /// base.OnSaving so they are written with this save.
        /// </summary>
        protected override void OnSaving()
        {
            Subject = GetSubject();
            SetSessionTopicList();
            UpdateResourceIds();
            
            base.OnSaving();
        }

        protected override void OnSaved()
        {
            UpdateResourceIds();
            
            base.OnSaved();
        }

        /// <summary>
        /// Joins topic names, sorted by name, with ", " and then drops the trailing separator;
        /// topics B and A give "A, B", and no topics give an empty string.
        /// </summary>
        public void SetSessionTopicList()
        {
            string topicList = "";
            foreach (var topic in SessionTopic.OrderBy(x => x.Name))
            {
                    topicList += (string.Format("{0}, ", topic.Name));
            }
            if (!string.IsNullOrEmpty(topicList))
            {
                // The length check keeps Substring in range; a single topic "A" becomes "A, " and
                // then "A".
                if (topicList.Length > 2)
                    topicList = topicList.Substring(0, topicList.Length - 2);
            }
            SessionTopicList = topicList;
        }

        private string _SessionTopicList;
        [Size(-1)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string SessionTopicList
        {
            get { return _SessionTopicList; }
            set { SetPropertyValue("SessionTopicList", ref _SessionTopicList, value); }
        }

        private Funder _Funder;
        [DataSourceProperty("FunderFilter", DataSourcePropertyIsNullMode.SelectAll)]
        [ImmediatePostData]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public Funder Funder
        {
            get
            {
                return _Funder;
            }
            set
            {
                // Changing the funder narrows the session types offered. The reload is skipped
                // while loading or saving, so restoring stored values does not trigger it.
                SetPropertyValue("Funder", ref _Funder, value);
                if(!IsSaving && !IsLoading)
                    SessionFilter.Reload();
            }
        }

        private XPCollection<Funder> _FunderFilter;
        XPCollection<Funder> FunderFilter
        {
            get
            {
                // Created once and reused; Criteria is replaced on every read, so the list follows
                // the current SessionType.
                if(_FunderFilter == null)
                    _FunderFilter = new XPCollection<Funder>(Session);
                // When the chosen session type lists funders, only funders whose
                // ActivitySessionType collection contains that type are offered; otherwise
                // Criteria is null and every Funder in the Session is listed.
                if (SessionType != null && SessionType.Funder.Count > 0)
                    _FunderFilter.Criteria = new ContainsOperator("ActivitySessionType", new BinaryOperator("Oid", SessionType.Oid));
                else
                    _FunderFilter.Criteria = null;
                return _FunderFilter;
            }
        }

        private XPCollection<ActivitySessionType> _SessionFilter;
        protected XPCollection<ActivitySessionType> SessionFilter
        {
            get
            {
                CriteriaOperator crit = null;
                // With exactly one resource that has session type categories, a type must be in
                // one of those categories or have none, and must be shown in activities. For
                // example, one staff member with categories C1 and C2 yields (Category in (C1, C2)
                // or Category is null) and ShowInActivity = true, plus a Funder-contains condition
                // when a funder is chosen.
                if (Resources.Count == 1 && Resources[0].ActivitySessionTypeCategory.Count > 0)
                {
                    var inOper = new InOperator("Category", Resources[0].ActivitySessionTypeCategory);
                    var nullOper = new NullOperator("Category");
                    var showInActivityOper = new BinaryOperator("ShowInActivity", true);
                    var secondOperator = new GroupOperator(GroupOperatorType.Or, inOper, nullOper);
                    crit = new GroupOperator(GroupOperatorType.And, secondOperator, showInActivityOper);
                    // Operands is cast to List<CriteriaOperator> so the funder condition can be
                    // appended to the And group built above.
                    if(Funder != null)
                        ((List<CriteriaOperator>)((GroupOperator)crit).Operands).Add(new ContainsOperator("Funder", new BinaryOperator("Oid", Funder.Oid)));
                }
                else
                {
                    // Otherwise an empty And group receives an optional funder condition and
                    // ShowInActivity = true, so with zero or several resources no category limit
                    // applies.
                    var showInActivityOper = new GroupOperator(GroupOperatorType.And, new CriteriaOperator[] { });
                    if (Funder != null)
                        ((List<CriteriaOperator>)((GroupOperator)showInActivityOper).Operands).Add(new ContainsOperator("Funder", new BinaryOperator("Oid", Funder.Oid)));
                    ((List<CriteriaOperator>)((GroupOperator)showInActivityOper).Operands).Add(new BinaryOperator("ShowInActivity", true));
                    crit = showInActivityOper;
                }

                // The collection is built once, and every later read replaces its Criteria, so the
                // list reflects the current resources and funder each time it is read.
                if (_SessionFilter == null)
                    _SessionFilter = new XPCollection<ActivitySessionType>(Session, 
                        crit
                        );
                _SessionFilter.Criteria = crit;
                
                return _SessionFilter;
            }
        }

        /// <summary>
        /// Passes when the chosen type is in SessionFilter and not marked deleted, or when the type
        /// is marked deleted. A failure is reported with Information severity rather than as an
        /// error.
        /// </summary>
        [RuleFromBoolProperty("SessionBoolValidation", DefaultContexts.Save, "The session type category doesn't exist on the staff member", UsedProperties = "SessionType", ResultType = ValidationResultType.Information)]
        bool SessionBoolValidation {
            get
            {
                return (SessionFilter.IndexOf(SessionType) >= 0 && !Session.IsObjectMarkedDeleted(SessionType)) || Session.IsObjectMarkedDeleted(SessionType);
            }
        }


        [ImmediatePostData]
        [DataSourceProperty("SessionFilter", DataSourcePropertyIsNullMode.SelectAll)]
        public ActivitySessionType SessionType
        {
            get
            {
                return GetPropertyValue<ActivitySessionType>("SessionType");
            }
            set
            {
                // Choosing a type reloads FunderFilter so the funder list follows it; this is
                // skipped while loading or saving.
                SetPropertyValue("SessionType", value);
                if (!IsLoading && !IsSaving && FunderFilter != null)
                    FunderFilter.Reload();
            }
        }
        /// <summary>
        /// A many-to-many list over TypeLinks; its picker draws from SessionFilter, and a
        /// ShowInActivity = true criteria is also declared on it.
        /// </summary>
        [DataSourceProperty("SessionFilter", DataSourcePropertyIsNullMode.SelectAll)]
        [ManyToManyAlias("TypeLinks", "ActivitySessionType")]
        [DataSourceCriteria("ShowInActivity = true")]
        public XPManyToManyAliasList<ActivitySessionType> SecondaryActivitySessionTypes
        {
            get
            {
                return (XPManyToManyAliasList<ActivitySessionType>)GetList<ActivitySessionType>("SecondaryActivitySessionTypes");
            }
        }

        /// <summary>
        /// Intermediate link objects that back SecondaryActivitySessionTypes through the alias
        /// above.
        /// </summary>
        [Association("AS_ASType-ActivitySession")]
        protected IList<DALMERO.Module.Models.IntermediateObjects.AS_ASType> TypeLinks
        {
            get
            {
                return GetList<DALMERO.Module.Models.IntermediateObjects.AS_ASType>("TypeLinks");
            }
        }
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [ManyToManyAlias("SessionTopicLinks", "SessionTopic")]
        public XPManyToManyAliasList<SessionTopic> SessionTopic
        {
            get
            {
                return (XPManyToManyAliasList<SessionTopic>)GetList<SessionTopic>("SessionTopic");
            }
        }

        [Association("ActivitySessionSessionTopics-ActivitySession")]
        protected IList<ActivitySessionSessionTopics> SessionTopicLinks
        {
            get
            {
                return GetList<ActivitySessionSessionTopics>("SessionTopicLinks");
            }
        }

        public ActivitySessionStatus SessionStatus
        {
            get { return (ActivitySessionStatus)GetPropertyValue("SessionStatus"); }
            set { SetPropertyValue("SessionStatus", value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)] 
        public ActivityStatus ActivityStatus
        {
            get { return GetPropertyValue<ActivityStatus>("ActivityStatus"); }
            set { SetPropertyValue("ActivityStatus", value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)] 
        public Source Source
        {
            get { return GetPropertyValue<Source>("Source"); }
            set { SetPropertyValue("Source", value); }
        }

        public ProgramType ProgramType
        {
            get { return (ProgramType)GetPropertyValue("ProgramType"); }
            set { SetPropertyValue("ProgramType", value); }
        }

        public bool NoShow
        {
            get
            {
                // Convert.ToBoolean turns a null stored value into false.
                return Convert.ToBoolean(GetPropertyValue("NoShow"));
            }
            set
            {
                SetPropertyValue("NoShow", value);
            }
        }

        /// <summary>
        /// Builds the subject from an optional no-show prefix, the session type, the room and the
        /// client text. With NoShow set and one client, it reads "&lt;NoShow caption&gt;:
        /// &lt;type&gt; &lt;room&gt; - &lt;client full name&gt;".
        /// </summary>
        public string GetSubject()
        {
            string returnString = GetPropertyValue("Subject") as string;
            string clientName = "";
            // One client gives that person's full name, and more than two give the localized
            // "Group" text. Zero or two clients fall through to the loop, which joins the names
            // with ", ", so two clients show both names and no clients show an empty string.
            if (GenericPerson.Count == 1)
            {
                if (GenericPerson[0].GenericPerson != null)
                    clientName = GenericPerson[0].GenericPerson.FullName;
            }
            else if (GenericPerson.Count > 2)
                clientName = CaptionHelper.GetLocalizedText("Texts", "Group");
            else
            {
                foreach (var client in GenericPerson)
                {
                    clientName += string.Format("{0}, ", ReflectionHelper.GetMemberValue(client,"GenericPerson.FullName"));
                }
                // Removes the trailing ", " left by the loop; the length check keeps Substring in
                // range when there are no clients.
                if (clientName.Length > 2)
                {
                    clientName = clientName.Substring(0, clientName.Length - 2);
                }
            }
            Type current = this.GetType();

            // The NoShow caption comes from this object's type info, so the prefix uses the
            // member's displayed caption. noShow stays null when NoShow is false, and
            // string.Format renders a null argument as empty.
            ITypeInfo typeInfo = ReflectionHelper.FindTypeInfoByName(current.FullName);
            var noShow = NoShow == true ?
                        string.Format("{0}: ",CaptionHelper.GetFullMemberCaption(typeInfo, "NoShow")) : null;
            // The placeholders are out of argument order: {3} is the prefix, {0} the type, {2} the
            // room and {1} the client. A null type or room formats as empty text.
            returnString = string.Format("{3}{0} {2} - {1}", SessionType, clientName, Room, noShow);

            return returnString;
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public ServiceLocation ServiceLocation
        {
            get
            {
                // Reads and writes the value stored under the member name "Location", not under
                // its own name.
                return (ServiceLocation)GetPropertyValue("Location");
            }
            set
            {
                SetPropertyValue("Location", value);
            }
        }
    
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string StaffString
        {
            get
            {
                string staffString = "";
                // The foreach casts each Resources item to Staff, so an item of another type would
                // throw InvalidCastException. Names are joined with ", ", and the trailing
                // separator is trimmed.
                foreach(Staff staff in Resources)
                {
                    staffString += staff.FullName + ", ";
                }
                if(staffString.Length > 2) return staffString.Substring(0, staffString.Length -2);
                else return "";
            }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string RoomString
        {
            get
            {
                string roomString = "";
                // Room names are joined with ", ", and the trailing separator is trimmed; no rooms
                // give an empty string.
                foreach(RoomResource room in this.RoomResource)
                {
                    roomString += room.Name + ", ";
                }
                if(roomString.Length > 2) return roomString.Substring(0, roomString.Length -2);
                else return "";
            }
        }

        private void Resources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SessionFilter.Reload();
        }

        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);
            // A change of StaffMember to a different value reloads SessionFilter so the offered
            // session types are recomputed.
            if (propertyName == "StaffMember" && oldValue != newValue)
            {
                SessionFilter.Reload();
            }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [NonPersistent]
        [VisibleInDetailView(false)]
        [NonCloneable]
        public GenericPerson Client
        {
            get
            {
                // Returns the first linked person, or null while saving or loading or when no
                // client is linked.
                if(!IsSaving && !IsLoading && GenericPerson.Count > 0)
                    return GenericPerson[0].GenericPerson;
                return null;
            }
            set
            {
                // Adds a link for the given person unless one already exists in GenericPerson;
                // null is ignored. An existing GenericPerson_Activity for this person and session
                // is reused from the Session before a new one is created, saved and added.
                List<CriteriaOperator> operands = new List<CriteriaOperator>();
                operands.Add(new BinaryOperator("GenericPerson", value));
                operands.Add(new BinaryOperator("ActivitySession", this));
                bool exists = false;
                foreach (var x in GenericPerson)
                {
                    if(value == x.GenericPerson)
                        exists = true;
                }
                if (!exists && value != null)
                {
                    GenericPerson_Activity genericPerson_Activity = Session.FindObject<GenericPerson_Activity>(new GroupOperator(GroupOperatorType.And, operands.ToArray<CriteriaOperator>()));
                    if (genericPerson_Activity == null)
                    {
                        genericPerson_Activity = new GenericPerson_Activity(Session);
                        genericPerson_Activity.ActivitySession = this;
                        genericPerson_Activity.GenericPerson = value;
                        genericPerson_Activity.Save();
                    }

                    GenericPerson.Add(genericPerson_Activity);
                }
            }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [NonPersistent]
        [VisibleInDetailView(false)]
        public RoomResource Room
        {
            get
            {
                // Returns the first linked room, or null while saving or loading or when no room
                // is linked.
                if (!IsSaving && !IsLoading && RoomResource.Count > 0)
                    return RoomResource[0];
                return null;
            }
            set
            {
                // Adds to RoomResource without removing existing rooms, so two assignments leave
                // two rooms linked.
                RoomResource.Add(value);
            }
        }

        [Association("AS_RoomResource-ActivitySession")]
        protected IList<AS_RoomResource> RoomLinks
        {
            get
            {
                return GetList<AS_RoomResource>("RoomLinks");
            }
        }

        [ManyToManyAlias("RoomLinks","RoomResource")]
        public XPManyToManyAliasList<RoomResource> RoomResource
        {
            get
            {
                return (XPManyToManyAliasList<RoomResource>)GetList<RoomResource>("RoomResource");
            }
        }

        /// <summary>
        /// Aggregated: these client link objects belong to the session and are deleted with it.
        /// </summary>
        [Aggregated()]
        [Association("ActivitySession-GenericPerson_Activity")]
        public XPCollection<GenericPerson_Activity> GenericPerson
        {
            get
            {
                return GetCollection<GenericPerson_Activity>("GenericPerson");
            }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public bool Cancellation
        {
            get
            {
                return GetPropertyValue<bool>("Cancellation");
            }
            set
            {
                SetPropertyValue("Cancellation", value);
            }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public CancellationReason CancellationReason
        {
            get
            {
                return GetPropertyValue<CancellationReason>("CancellationReason");
            }
            set
            {
                SetPropertyValue("CancellationReason", value);
            }
        }

        /// <summary>
        /// Aggregated forms that belong to this session; ActivitySessionForm.ActivitySession is the
        /// other side of the association.
        /// </summary>
        [Aggregated]
        [Association("ActivitySession-ActivitySessionForms")]
        public XPCollection<ActivitySessionForm> ActivitySessionForms
        {
            get
            {
                return GetCollection<ActivitySessionForm>("ActivitySessionForms");
            }
        }

        protected override void OnDeleting()
        {
            // Captures the persons behind the client links before base.OnDeleting runs, while the
            // links are still readable.
            deletedGP = new List<GenericPerson>();
            foreach (GenericPerson_Activity gp_a in GenericPerson)
            {
                deletedGP.Add(gp_a.GenericPerson);
            }
            base.OnDeleting();
        }

        /// <summary>
        /// Gives each client beyond the last its own cloned session. For example, three clients
        /// produce two clones, one for each of the first two, and the third stays on this session;
        /// with one client or none, nothing changes.
        /// </summary>
        public void SplitActivity()
        {
            // We only split if there are multiple client associated with the session
            if (GenericPerson.Count > 1)
            {
                Cloner cloner = new Cloner();

                // We save all the data about the session and its clients, and delete those client from the collection
                using (XPCollection<GenericPerson_Activity> clients = new XPCollection<GenericPerson_Activity>(GenericPerson))
                {
                    // A new ID is assigned, and all links are detached, before any clone is taken
                    // from this session.
                    SplitActivityID = Guid.NewGuid();
                    foreach (GenericPerson_Activity session in clients)
                        session.ActivitySession = null;

                    // we create the new sessions filled with data (the last client keeps the current session)
                    for (int i = 0; i < clients.Count; i++)
                        if (i == clients.Count - 1)
                        {
                            // The last client returns to this session, and Subject is recomputed
                            // so it names only that client.
                            clients[i].ActivitySession = this;
                            Subject = GetSubject();
                        }
                        else
                            clients[i].ActivitySession = cloner.CloneTo(this, typeof(ActivitySession)) as ActivitySession;
                }
            }
        }
    }
}

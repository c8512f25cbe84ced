/*
 * Persists a calendar activity whose scheduling fields live in an in-memory EventImpl and whose
 * assigned staff form a many-to-many Resources list. The staff list is mirrored into an XML string
 * of ids. Any add or remove on Resources rewrites that string, and assigning a new string rebuilds
 * Resources by looking each id up in the session. Start, end and a minute duration are kept in
 * step through the property setters and the OnChanged override, with DurationInHours as a decimal
 * view of the minutes. On save, the single-staff shortcut is reconciled with Resources, the XML is
 * refreshed, and a staff conflict aborts the save with an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using System.Xml;
using System.Diagnostics;
using DevExpress.Xpo.Metadata;
using System.Drawing;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base.General;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using DevExpress.Data.Filtering;

using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Generic;
using DevExpress.Persistent.Validation;
using MilaRix;
using MilaRix.Utils;
using MilaRix.Attributes;
using DevExpress.ExpressApp.Editors;

namespace DALMERO.Module.Models.Activities {
    [DevExpress.Persistent.Base.NavigationItem(true)]
    [DevExpress.Persistent.Base.VisibleInReports(true)]
    [AllowBackup(false)]
    [CreatableItem(false)]
    [ImageName("BO_Scheduler")]
    public class Activity : BaseObject, IRecurrentEvent {

        public Activity(Session session) : base(session) { }

        /// <summary>
        /// Holds subject, description, start, end, all-day flag, location, label, status and type.
        /// The matching properties read and write it directly and raise change notifications only
        /// outside loading.
        /// </summary>
        private EventImpl appointmentImpl = new EventImpl();

        /// <summary>
        /// XML list of assigned staff ids, stored in the ResourceIds column. It is rewritten from
        /// Resources on every add, remove and save, and turned back into Resources when ResourceId
        /// is assigned.
        /// </summary>
        [ObjectValidatorIgnoreIssue(typeof(DevExpress.Persistent.Base.ObjectValidatorLargeNonDelayedMember))]
        [Size(SizeAttribute.Unlimited)]
        [Persistent("ResourceIds")]
        private string resourceIds;
        [Persistent("RecurrencePattern")]
        private Activity recurrencePattern;
        private string recurrenceInfoXml;
        /// <summary>
        /// Length in minutes, kept equal to EndOn minus StartOn by the Duration setter and the
        /// OnChanged override.
        /// </summary>
        [Persistent("Duration")]
        private int duration;

        /// <summary>
        /// Backing field for the single-staff shortcut; OnSaving clears it when Resources no longer
        /// holds exactly this one staff member.
        /// </summary>
        private Staff _StaffMember = null;

        #region Event Handlers

        protected override void OnDeleting() {
            base.OnDeleting();
        }

        /// <summary>
        /// Conflict check, run from OnSaving before the save, so a refused booking is not stored.
        /// </summary>
        void CheckStaffConflicts() {

            if (!ConflictChecker.AllowConflicts) {

                // Every assigned staff member is checked in turn, null entries are skipped, and
                // the first conflict throws with that staff member inserted into the localized
                // message.
                foreach (Staff s in Resources) {
                    if (s != null) {
                        if (s.CheckForConflict(this)) {
                            throw new System.InvalidOperationException(string.Format(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages", "ConflictDetected"), s));
                        }
                    }
                }
            }
        }

        #endregion

        public bool Approved
        {
            get
            {
                // Convert.ToBoolean turns an unset (null) value into false.
                return Convert.ToBoolean(GetPropertyValue("Approved"));
            }
            set
            {
                SetPropertyValue<bool>("Approved", value);
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        public Staff StaffMember
        {
            get
            {
                return _StaffMember;
            }
            set
            {
                SetPropertyValue<Staff>("StaffMember", ref _StaffMember, value);
                if (!IsLoading)
                {
                    if (!IsLoading)
                    {
                        // A non-null staff member replaces the whole Resources list with just that
                        // one. Assigning null leaves Resources unchanged, which is what lets
                        // OnSaving clear this property without losing the assigned staff.
                        if (value != null)
                        {
                            Resources.Clear();
                            Resources.Add(value);
                        }
                    }
                }
            }
        }

        #region Additional Fields

        [Aggregated]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public AdditionalFields AdditionalFields
        {
            get
            {
                return (AdditionalFields)GetPropertyValue("AdditionalFields");
            }
            set
            {
                SetPropertyValue<AdditionalFields>("AdditionalFields", value);
            }
        }

        #region Surveys

        [Aggregated]
        [Association("Activity-Survey", typeof(Survey))]
        [VisibleInDetailView(false)]
        [NonCloneable]
        public XPCollection<Survey> Survey
        {
            get
            {
                return base.GetCollection<Survey>("Survey");
            }
        }

        #endregion

        #endregion

        #region Hours
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "{0:n2}")]
        [ModelDefault("EditMask", "n2")]
        [ImmediatePostData]
        public decimal DurationInHours
        {

            // Minutes to hours rounded to two places, e.g. 90 minutes gives 1.50 and 100 minutes
            // gives 1.67.
            get { return Math.Round(this.Duration / 60M, 2); }
            set
            {
                // Ignored during load and save; otherwise hours go back to whole minutes through
                // Duration, e.g. 1.25 becomes 75.
                if (!IsSaving && !IsLoading)
                {
                    this.Duration = Convert.ToInt32(value * 60);
                }
            }

        }
        #endregion


        [PersistentAlias("duration")]
        [ImmediatePostData]
        public int Duration
        {
            get { return duration; }
            set
            {
                // The duration is applied by moving EndOn and then read back from the new
                // interval, e.g. a StartOn of 09:00 with value 45 sets EndOn to 09:45 and duration
                // to 45.
                this.EndOn = this.StartOn.AddMinutes(value);
                // An end still at the minimum date resets the duration to zero instead of
                // measuring it.
                if (this.EndOn != DateTime.MinValue)
                { this.duration = Convert.ToInt32(EndOn.Subtract(this.StartOn).TotalMinutes); }
                else
                {
                    duration = 0;
                }
                // DurationInHours has no backing field, so the UI is told to re-read it.
                OnChanged("DurationInHours");
            }
        }

        #region UpdateResources
        private void UpdateResources()
        {
            // Removes from the front until empty; each remove fires CollectionChanged, which
            // rewrites resourceIds, so the requested XML is kept aside and put back.
            string requestedIds = resourceIds;
            while (this.Resources.Count > 0)
            {
                this.Resources.Remove(this.Resources[0]);
            }
            resourceIds = requestedIds;

            // Each child element's Value attribute is taken as a Staff Oid, and ids with no
            // matching Staff in the session are dropped. Each successful add rewrites resourceIds
            // again, so once any staff member is found the string lists only the staff that were
            // found. A null or empty string leaves Resources empty.
            if (resourceIds != null && resourceIds.Length > 0)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(resourceIds);
                XmlNodeList resourceList = doc.DocumentElement.ChildNodes;

                foreach (XmlNode resource in resourceList)
                {
                    Staff staff = this.Session.FindObject<Staff>(new BinaryOperator("Oid", resource.Attributes["Value"].Value));
                    if (staff != null)
                    {
                        this.Resources.Add(staff);
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Only AfterAdd and AfterRemove rebuild the XML, so the string follows every change to the
        /// assigned staff.
        /// </summary>
        private void Resources_CollectionChanged(object sender, XPCollectionChangedEventArgs e) {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd || e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
                UpdateResourceIds();
        }

        /// <summary>
        /// Attaches the change handler when the Resources collection is created, so the XML ids
        /// follow every later add or remove; other collections are returned as created.
        /// </summary>
        protected override XPCollection CreateCollection(XPMemberInfo property) {
            XPCollection collection = base.CreateCollection(property);
            if (property.Name == "Resources") {
                ((XPBaseCollection)collection).CollectionChanged += new XPCollectionChangedEventHandler(Resources_CollectionChanged);
            }
            return collection;
        }

        protected override void OnSaving() {
            // StaffMember is kept only when it is the sole resource. With several resources, or a
            // single one that differs from it, it is cleared; with no resources it is left as it
            // is. The ids are rebuilt before the conflict check runs.
            if (this.Resources.Count > 1) {
                this.StaffMember = null;
            }
            else if (this.Resources.Count == 1) {
                if (this.Resources[0] != this.StaffMember) {
                    if (this.StaffMember != null) {
                        this.StaffMember = null;
                    }
                }
            }
            UpdateResourceIds();
            CheckStaffConflicts();
            base.OnSaving();
        }

        public override void AfterConstruction() {
            base.AfterConstruction();

            appointmentImpl.AfterConstruction();
            StartOn = DateTime.Now;
            // Snaps the start to the clock: minutes 0 to 14 round down to the hour, 15 to 30 go up
            // to the half hour, and 31 to 59 go up to the next hour. For example, 10:20 becomes
            // 10:30 and 10:40 becomes 11:00. The StartOn setter drops the seconds, and the end is
            // placed 30 minutes later.
            int mins = DateTime.Now.Minute;
            if (mins >= 15)
            {
                StartOn = StartOn.AddMinutes((mins <= 30 ? 30 : 60) - mins);
            } else
            {
                StartOn = StartOn.AddMinutes(mins * -1);
            }
            EndOn = StartOn.AddMinutes(30);
        }

        /// <summary>
        /// Rebuilds the XML from scratch with one ResourceId element per staff member, recording
        /// the runtime type name of its Id and the Id value. With no staff the result is just the
        /// ResourceIds wrapper, and AppendLine adds a newline after the opening and closing tags.
        /// </summary>
        public void UpdateResourceIds() {
            resourceIds = string.Empty;

            StringBuilder resourceIdsText = new StringBuilder();
            resourceIdsText.AppendLine("<ResourceIds>");

            foreach (Staff resource in Resources) {
                resourceIdsText.AppendFormat("<ResourceId Type=\"{0}\" Value=\"{1}\" />", resource.Id.GetType().FullName, resource.Id);
            }

            resourceIdsText.AppendLine("</ResourceIds>");
            resourceIds = resourceIdsText.ToString();
        }

        [Browsable(false)]
        [NonPersistent]
        public string AppointmentId {
            // String form of Oid; the explicit IEvent member at the end returns the Oid itself.
            get { return Oid.ToString(); }
        }

        [Size(250)]
        public virtual string Subject {
            get {
                return appointmentImpl.Subject;
            }
            set {
                appointmentImpl.Subject = value;
                if (!IsLoading) {
                    OnChanged("Subject");
                }
            }
        }
        [ObjectValidatorIgnoreIssue(typeof(DevExpress.Persistent.Base.ObjectValidatorLargeNonDelayedMember))]
        [Size(SizeAttribute.Unlimited)]
        public string Description {
            get {
                return appointmentImpl.Description;
            }
            set {
                appointmentImpl.Description = value;
                if (!IsLoading) {
                    OnChanged("Description");
                }
            }
        }

        private DateTime RemoveSeconds(DateTime dt)
        {
            // Subtracts the seconds and milliseconds parts, e.g. 10:15:42.500 becomes
            // 10:15:00.000, so stored times sit on whole minutes.
            return dt.AddSeconds(dt.Second * -1).AddMilliseconds(dt.Millisecond * -1);
        }
        [Indexed]
        public DateTime StartOn {
            get {
                return appointmentImpl.StartOn;
            }
            set {
                appointmentImpl.StartOn = RemoveSeconds(value);
                if (!IsLoading) {
                    // StartTime shows the same value with a time-only format, so both names are
                    // notified.
                    OnChanged("StartOn");
                    OnChanged("StartTime");
                }
            }
        }

        [ModelDefault("EditMask", "hh:mm tt")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "{0: h:mm tt}")]
        public DateTime StartTime
        {
            // Same stored value as StartOn, exposed separately for its time-only display format
            // and edit mask.
            get { return appointmentImpl.StartOn;  }
            set {
                appointmentImpl.StartOn = RemoveSeconds(value);
                if (!IsLoading) {
                    OnChanged("StartTime");
                    OnChanged("StartOn");
                }
            }
        }
        [Indexed]
        public DateTime EndOn {
            get {
                return appointmentImpl.EndOn;
            }
            set {
                appointmentImpl.EndOn = RemoveSeconds(value);
                if (!IsLoading) {
                    // EndTime is the time-only view of the same value, so both names are notified.
                    OnChanged("EndOn");
                    OnChanged("EndTime");
                }
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [ModelDefault("DisplayFormat", "{0: h:mm tt}")]
        [ModelDefault("EditMask", "hh:mm tt")]
        public DateTime EndTime {
            get {
                return appointmentImpl.EndOn;
            }
            set {
                appointmentImpl.EndOn = RemoveSeconds(value);
                if (!IsLoading) {
                    OnChanged("EndTime");
                    OnChanged("EndOn");
                }
            }
        }



        /// <summary>
        /// Keeps start, end and duration in step outside load and save. A new start moves the end
        /// by the stored duration, e.g. a duration of 45 and a start of 14:00 give an end of 14:45.
        /// A new end recomputes the duration from the current start.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue) {
            base.OnChanged(propertyName, oldValue, newValue);
            if (!IsLoading && !IsSaving) {
                if (propertyName == "StartOn") {
                    // A start still at the minimum date does not move the end.
                    if (Convert.ToDateTime(StartOn) != DateTime.MinValue) {
                        EndOn = this.StartOn.AddMinutes(duration);
                    }
                }
                else if (propertyName == "EndOn") {
                    // The field is written directly so the Duration setter, which would move EndOn
                    // again, is not re-entered; only a notification is raised.
                    duration = Convert.ToInt32(EndOn.Subtract(StartOn).TotalMinutes);
                    OnChanged("Duration");
                }
            }
        }

        public bool AllDay {
            get {
                return appointmentImpl.AllDay;
            }
            set {
                appointmentImpl.AllDay = value;
                if (!IsLoading) {
                    OnChanged("AllDay");
                }
            }
        }

        public string Location {
            get {
                return appointmentImpl.Location;
            }
            set {
                appointmentImpl.Location = value;
                if (!IsLoading) {
                    OnChanged("Location");
                }
            }
        }

        public int Label {
            get {
                return appointmentImpl.Label;
            }
            set {
                appointmentImpl.Label = value;
                if (!IsLoading) {
                    OnChanged("Label");
                }
            }
        }
        public int Status {
            get {
                return appointmentImpl.Status;
            }
            set {
                appointmentImpl.Status = value;
                if (!IsLoading) {
                    OnChanged("Status");
                }
            }
        }

        public int Type {
            get {
                return appointmentImpl.Type;
            }
            set {
                appointmentImpl.Type = value;
                if (!IsLoading) {
                    OnChanged("Type");
                }
            }
        }


        [Association("ActivitySession_Staff-ActivitySession")]
        protected IList<ActivitySession_Staff> Links {
            get {
                return GetList<ActivitySession_Staff>("Links");
            }
        }
        /// <summary>
        /// Staff assigned to the activity, reached through the Staff member of each Links object.
        /// </summary>
        [ManyToManyAlias("Links", "Staff")]
        public XPManyToManyAliasList<Staff> Resources
        {
            get {
                return ((XPManyToManyAliasList<Staff>)(GetList<Staff>("Resources")));
            }
        }

        [NonPersistent]
        [Browsable(false)]
        public string ResourceId
        {
            get {
                // Built on first read when nothing has been stored yet, so reading never returns
                // null.
                if (resourceIds == null) UpdateResourceIds();
                return this.resourceIds;
            }
            set {
                // Only a different string rebuilds Resources, so re-assigning the current value
                // causes no session lookups.
                if (resourceIds != value) {
                    resourceIds = value;
                    UpdateResources();
                }
            }
        }

        [ObjectValidatorIgnoreIssue(typeof(DevExpress.Persistent.Base.ObjectValidatorLargeNonDelayedMember))]
        [DevExpress.Xpo.DisplayName("Recurrence")]
        [Size(SizeAttribute.Unlimited)]
        public string RecurrenceInfoXml {
            get {
                return recurrenceInfoXml;
            }
            set {
                recurrenceInfoXml = value;
                if (!IsLoading) {
                    OnChanged("RecurrenceInfoXml");
                }
            }
        }

        public IRecurrentEvent RecurrencePattern {
            get {
                return recurrencePattern;
            }
            set {
                // The cast allows only Activity instances or null as the pattern; any other
                // IRecurrentEvent type throws InvalidCastException.
                recurrencePattern = (Activity)value;
                if (!IsLoading) {
                    OnChanged("RecurrencePattern");
                }
            }
        }


        [RuleFromBoolProperty("ActivitySessiontIntervalValid", DefaultContexts.Save, "The start date must be less than the end date",
            UsedProperties = "StartOn, EndOn")]
        [NonPersistent, Browsable(false)]
        public bool IsIntervalValid {
            get {
                // Equal start and end also fail this save rule, so a saved activity has a positive
                // length.
                return this.StartOn < this.EndOn;
            }
        }

        #region File Attachments

        [Aggregated]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [NonCloneable]
        [Association("Activity-FileAttachment", typeof(FileAttachment))]
        public XPCollection<FileAttachment> FileAttachments
        {
            get
            {
                return base.GetCollection<FileAttachment>("FileAttachments");
            }
        }

        #endregion
        /// <summary>
        /// Explicit IEvent member that returns the Oid value itself rather than its string form.
        /// </summary>
        object IEvent.AppointmentId {
            get { return this.Oid; }
        }
    }
}

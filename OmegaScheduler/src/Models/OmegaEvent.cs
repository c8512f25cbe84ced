/*
 * Abstract persistent base for scheduler appointments that keeps most fields in an internal
 * EventImpl behind properties raising change notifications. OnChanged ties StartOn, EndOn and
 * Duration together, so moving the start shifts the end and moving the end recomputes the
 * duration. Resources live in a subclass-supplied collection mirrored as XML ids: add and remove
 * events on the collection and every save rewrite the XML, and assigning ResourceId reloads the
 * collection from it.
 */
using System;
using DevExpress.ExpressApp.DC;
using System.Text;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Model;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using DevExpress.Persistent.Base;

namespace OmegaScheduler.Models {
    [NonPersistent]
    public abstract class OmegaEvent : BaseObject, IEvent {
        /// <summary>
        /// Holds the XML written by UpdateResourceIds, one ResourceId element per resource with its
        /// id type and value, in an unlimited-length column.
        /// </summary>
        [Persistent("ResourceIds"), ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember)), Size(SizeAttribute.Unlimited)]
        private string resourceIds;
        /// <summary>
        /// Appointment length in whole minutes, equal to EndOn minus StartOn after rounding;
        /// OnChanged uses it to place EndOn when StartOn moves.
        /// </summary>
        [Persistent("Duration")]
        private int duration;
        public abstract IList<OmegaResource> GetSelectedResources();

        [NonPersistent, Browsable(false)]
        public abstract IList ResourceList { get; }

        public OmegaEvent(Session session) : base(session) { }
        
        /// <summary>
        /// StartOn is snapped from the current time: at minute 10 it goes back to the full hour, at
        /// minute 20 forward to the half hour, at minute 40 forward to the next hour. EndOn then
        /// falls 30 minutes later, which through OnChanged also sets duration to 30.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            appointmentImpl.AfterConstruction();
            StartOn = DateTime.Now;
            int now = DateTime.Now.Minute;

            if (now >= 15) StartOn = StartOn.AddMinutes((now <= 30 ? 30 : 60) - now);
            else StartOn = StartOn.AddMinutes(now * -1);
            EndOn = StartOn.AddMinutes(30);
        }
        private EventImpl appointmentImpl = new EventImpl();
        /// <summary>
        /// Rebuilds the collection from the stored XML: after emptying it, each child element's
        /// Value is looked up as an Oid of ResourceType and added only when found, so ids of
        /// deleted resources are dropped.
        /// </summary>
        private void UpdateResources() {
            // Each removal rewrites resourceIds through the collection handler, so the ids are read first.
            string ids = resourceIds;
            while (ResourceList.Count > 0) ResourceList.Remove(ResourceList[0]);
            if (!string.IsNullOrEmpty(ids)) {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.LoadXml(ids);
                // Only the Value attribute is read back; the Type attribute written by
                // UpdateResourceIds is ignored here.
                foreach (XmlNode resourceIdNode in xmlDocument.DocumentElement.ChildNodes) {
                    OmegaResource resource = (OmegaResource)this.Session.FindObject(
                        this.ResourceType,
                        new BinaryOperator(
                            "Oid",
                            resourceIdNode.Attributes["Value"].Value
                        )
                    );
                    if (resource != null) ResourceList.Add(resource);
                }
            }
        }
        /// <summary>
        /// Only after-add and after-remove events rebuild the XML, so the ids follow the
        /// collection's contents without waiting for a save.
        /// </summary>
        private void Resources_CollectionChanged(object sender, DevExpress.Xpo.XPCollectionChangedEventArgs e) {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd ||
            e.CollectionChangedType == XPCollectionChangedType.AfterRemove) UpdateResourceIds();
        }
        /// <summary>
        /// XPO builds each collection property through this override, which is where the one named
        /// Resources gets its change handler.
        /// </summary>
        protected override XPCollection CreateCollection(DevExpress.Xpo.Metadata.XPMemberInfo property) {
            XPCollection result = base.CreateCollection(property);
            if (property.Name == "Resources")
                result.CollectionChanged += new XPCollectionChangedEventHandler(Resources_CollectionChanged);
            return result;
        }
        [NonPersistent, Browsable(false)]
        public object AppointmentId { get { return this.Oid; } }
        [Size(-1)]
        public virtual string Subject {
            get { return appointmentImpl.Subject; }
            set {
                string oldSubject = Subject;
                appointmentImpl.Subject = value;
                if (!IsLoading) OnChanged("Subject", oldSubject, value);
            }
        }
        [Size(SizeAttribute.Unlimited), ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
        public string Description {
            get { return appointmentImpl.Description; }
            set {
                string oldDescription = Description;
                appointmentImpl.Description = value;
                if (!IsLoading) OnChanged("Description", oldDescription, value);
            }
        }
        /// <summary>
        /// Takes off the seconds part, so 10:15:42 becomes 10:15:00; fractions of a second are left
        /// in place.
        /// </summary>
        private DateTime RemoveSeconds(DateTime dt) {
            return dt.AddSeconds(dt.Second * -1);
        }
        [Indexed, ModelDefault("EditMask", "g"), ModelDefault("DisplayFormat", "{0:g}")]
        public DateTime StartOn {
            get { return appointmentImpl.StartOn; }
            set {
                DateTime oldStartOn = StartOn;
                // The stored value loses its seconds, but the notification still passes the
                // caller's unrounded value.
                appointmentImpl.StartOn = RemoveSeconds(value);
                if (!(IsLoading)) OnChanged("StartOn", oldStartOn, value);
            }
        }
        /// <summary>
        /// Runs only outside loading and saving. For example with StartOn 9:00 and duration 45,
        /// moving StartOn to 10:00 sets EndOn to 10:45; moving EndOn to 11:30 then makes duration
        /// 90.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue) {
            base.OnChanged(propertyName, oldValue, newValue);
            if (!IsLoading && !IsSaving) {
                // A StartOn of DateTime.MinValue leaves EndOn where it is.
                if (propertyName == "StartOn" && StartOn != DateTime.MinValue) {
                    // The EndOn setter re-enters OnChanged, which recomputes duration to the same
                    // minutes before this return.
                    EndOn = StartOn.AddMinutes(duration);
                    return;
                } else if (propertyName == "EndOn") {
                    int old = Duration;
                    // Convert.ToInt32 rounds half to even, so 89.5 and 90.5 minutes both become
                    // 90; an EndOn before StartOn gives a negative value.
                    duration = Convert.ToInt32(EndOn.Subtract(StartOn).TotalMinutes);
                    // The field is written and announced directly, since the Duration setter would
                    // assign EndOn again.
                    OnChanged("Duration", old, duration);
                }
            }
        }
        [Indexed, ModelDefault("EditMask", "g"), ModelDefault("DisplayFormat", "{0:g}")]
        public DateTime EndOn {
            get { return appointmentImpl.EndOn; }
            set {
                DateTime oldEndOn = EndOn;
                appointmentImpl.EndOn = RemoveSeconds(value);
                if (!IsLoading) OnChanged("EndOn", oldEndOn, value);
            }
        }
        [PersistentAlias("duration")]
        public int Duration { get { return duration; }
            // Places EndOn at StartOn plus the value, then reads the minutes back from the two
            // dates instead of storing the value as given; an EndOn of DateTime.MinValue yields 0.
            set {
                EndOn = StartOn.AddMinutes(value);
                if (EndOn != DateTime.MinValue) {
                    this.duration = Convert.ToInt32(EndOn.Subtract(StartOn).TotalMinutes);
                } else this.duration = 0;
            }
        }
        public bool AllDay {
            get { return appointmentImpl.AllDay; }
            set {
                bool oldAllDay = AllDay;
                appointmentImpl.AllDay = value;
                if (!IsLoading) OnChanged("AllDay", oldAllDay, value);
            }
        }
        public string Location {
            get { return appointmentImpl.Location; }
            set {
                string oldLocation = Location;
                appointmentImpl.Location = value;
                if (!IsLoading) OnChanged("Location", oldLocation, value);
            }
        }
        [Browsable(false)]
        public int Label {
            get { return appointmentImpl.Label; }
            set {
                int oldLabel = Label;
                appointmentImpl.Label = value;
                if (!IsLoading) OnChanged("Label", oldLabel, value);
            }
        }
        [Browsable(false)]
        public int Status {
            get { return appointmentImpl.Status; }
            set {
                int oldStatus = Status;
                appointmentImpl.Status = value;
                if (!IsLoading) OnChanged("Status", oldStatus, value);
            }
        }
        public int Type {
            get { return appointmentImpl.Type; }
            set {
                int oldType = Type;
                appointmentImpl.Type = value;
                if (!IsLoading) OnChanged("Type", oldType, value);
            }
        }
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public EventType EventType {
            get { return GetPropertyValue<EventType>("EventType"); }
            set { SetPropertyValue<EventType>("EventType", value); }
        }
        /// <summary>
        /// Rebuilds the XML from ResourceList, e.g. a ResourceIds element wrapping one ResourceId
        /// per resource with Type System.Guid and the Oid as Value; an empty list still gives the
        /// wrapper element.
        /// </summary>
        public void UpdateResourceIds() {
            resourceIds = string.Empty;
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<ResourceIds>");
            foreach (OmegaResource resource in ResourceList) {
                stringBuilder.AppendFormat("<ResourceId Type=\"{0}\" Value=\"{1}\" />",
                    resource.Id.GetType().FullName, resource.Id);
            }
            stringBuilder.AppendLine("</ResourceIds>");
            resourceIds = stringBuilder.ToString();
        }
        [Browsable(false), NonPersistent]
        public string ResourceId {
            // Reading builds the XML on first use when the field is still null.
            get {
                if (resourceIds == null) UpdateResourceIds();
                return resourceIds;
            }
            set {
                // Assigning a different string replaces the XML and reloads the collection from
                // it; the same string does nothing.
                if (resourceIds != value) {
                    resourceIds = value;
                    UpdateResources();
                }
            }
        }

        public abstract Type ResourceType { get; }

        /// <summary>
        /// Fails save validation only when StartOn is after EndOn; equal times pass.
        /// </summary>
        [NonPersistent, RuleFromBoolProperty("EventIntervalValid", DefaultContexts.Save, "The start date must be less than the end date", UsedProperties = "StartOn, EndOn"), Browsable(false)]
        public bool IsIntervalValid {
            get {
                return (this.StartOn <= this.EndOn);
            }
        }
        /// <summary>
        /// Rebuilding the ids first makes the saved XML match ResourceList even when no collection
        /// event fired.
        /// </summary>
        protected override void OnSaving() {
            UpdateResourceIds();
            base.OnSaving();
        }
    }
    [DefaultProperty("Name")]
    public class EventType : BaseObject {
        public EventType(Session session) : base(session) { }
        [Indexed]
        public string Name {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

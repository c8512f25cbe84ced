/*
 * Persists one incident: when it happened, its type, notes, and links to the staff, person,
 * alleged abusers, weapons, injuries, forms and file attachments tied to it. Most values go
 * through XPO's GetPropertyValue and SetPropertyValue so the session tracks their changes.
 * GenericPerson instead keeps a private field, and setting it clears the cached list that
 * AvailableGPActivities builds. That list feeds the lookup for the GenericPerson_Activity
 * collection and offers only the person's activity sessions not yet attached to an incident. A new
 * incident creates its own AdditionalFields object in the same session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.IntermediateObjects;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Staffing;

using LandaTec.Module.Models;
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Interfaces;

namespace DALMERO.Module.Models.Incidents {
    [DefaultProperty("Description")]
    [ImageNameAttribute("BO_Attention")]
    public class Incident : BaseObject {
        public Incident(Session session): base(session) { }

        /// <summary>
        /// XPO calls this only for a newly created incident, not for one loaded from the database,
        /// so each new incident starts with its own AdditionalFields object while loaded incidents
        /// keep the one they were saved with.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            AdditionalFields = new AdditionalFields(Session);
        }

        /// <summary>
        /// Backing field for GenericPerson; AvailableGPActivities reads it directly to decide whose
        /// activity sessions to offer.
        /// </summary>
        private GenericPerson genericPerson;

        /// <summary>
        /// Cached source list for the GenericPerson_Activity lookup. It stays null until
        /// AvailableGPActivities builds it, and is reset when the person changes.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        private XPCollection<GenericPerson_Activity> availableGPActivities;

        /// <summary>
        /// Computed on every read and never stored; the class-level DefaultProperty makes it the
        /// text that stands for an incident in lookups and references, even though the property is
        /// hidden from every view.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public string Description {
            get {
                // RemoveDelimeterWhenEntryIsEmpty drops the separator next to an empty entry: with
                // a date and a type the result is the date, then " - ", then the type, and with no
                // type set it is the date alone.
                return ObjectFormatter.Format("{IncidentDate} - {IncidentType}", this, EmptyEntriesMode.RemoveDelimeterWhenEntryIsEmpty);
            }
        }

        /// <summary>
        /// Second editor for the same value as IncidentDate: both read and write the "IncidentDate"
        /// slot, so changing the time here changes IncidentDate too. The format and mask show only
        /// hours, minutes and AM/PM, and Convert.ToDateTime gives DateTime.MinValue while nothing
        /// has been set.
        /// </summary>
        [VisibleInListView(false)]
        [ModelDefault("DisplayFormat", "{0: h:mm tt}")]
        [ModelDefault("EditMask", "hh:mm tt")]
        [VisibleInLookupListView(false)]
        public DateTime IncidentTime {
            get { return Convert.ToDateTime(GetPropertyValue("IncidentDate")); }
            set { SetPropertyValue("IncidentDate", value); }
        }

        [VisibleInLookupListView(true)]
        [VisibleInListView(true)]
        public DateTime IncidentDate {
            get { return Convert.ToDateTime(GetPropertyValue("IncidentDate")); }
            set { SetPropertyValue("IncidentDate", value); }
        }

        [VisibleInLookupListView(true)]
        [VisibleInListView(true)]
        public IncidentType IncidentType {
            get { return (IncidentType)GetPropertyValue("IncidentType"); }
            set { SetPropertyValue("IncidentType", value); }
        }
        
        /// <summary>
        /// Size(-1) maps the notes to an unlimited-length text column rather than XPO's default
        /// string length.
        /// </summary>
        [Size(-1)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string IncidentNotes {
            get { return (string)GetPropertyValue("IncidentNotes"); }
            set { SetPropertyValue("IncidentNotes", value); }
        } 

        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public string IncidentLocation {
            get { return (string)GetPropertyValue("IncidentLocation"); }
            set { SetPropertyValue("IncidentLocation", value); }
        }

        /// <summary>
        /// Hidden from all views; Convert.ToBoolean turns an unset value into false, and
        /// IncidentBoolean2 below works the same way.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public bool IncidentBoolean1 {
            get { return Convert.ToBoolean(GetPropertyValue("IncidentBoolean1")); }
            set { SetPropertyValue("IncidentBoolean1", value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public bool IncidentBoolean2 {
            get { return Convert.ToBoolean(GetPropertyValue("IncidentBoolean2")); }
            set { SetPropertyValue("IncidentBoolean2", value); }
        }

        /// <summary>
        /// XPO pairs this collection with the member on Staff that carries the same association
        /// name and keeps both ends in step when staff are added or removed.
        /// </summary>
        [Association("Incident-Staff", typeof(Staff))]
        public XPCollection<Staff> StaffInvolved {
            get { return GetCollection<Staff>("StaffInvolved"); }
        }

        /// <summary>
        /// AvailableGPActivities is built from this person's ActivitySessions the first time it is
        /// read after the person is set.
        /// </summary>
        [Association("GenericPerson-Incident", typeof(GenericPerson))]
        public GenericPerson GenericPerson {
            get { return genericPerson; }
            // Clearing the cache after the new value is stored makes the next read of
            // AvailableGPActivities rebuild the list from the new person's sessions instead of
            // offering the old person's.
            set { SetPropertyValue("GenericPerson", ref genericPerson, value); availableGPActivities = null; }
        }

        /// <summary>
        /// A single alleged-abuser reference, hidden from all views; the Abuser_Incidents records
        /// further down are separate links that also carry a relationship and notes.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [Association("AllegedAbuser-Incident", typeof(AllegedAbuser))]
        public AllegedAbuser AllegedAbuser {
            get { return (AllegedAbuser)GetPropertyValue("AllegedAbuser"); }
            set { SetPropertyValue("AllegedAbuser", value); }
        }

        /// <summary>
        /// Aggregated makes the attachments part of the incident, so they are deleted with it and
        /// edited within it; NonCloneable leaves them off any copy made by cloning. IncidentForms
        /// and Injury below follow the same pattern.
        /// </summary>
        [Aggregated]
        [Association("Incident-FileAttachment", typeof(FileAttachment))]
        [NonCloneable]
        public XPCollection<FileAttachment> FileAttachments {
            get { return GetCollection<FileAttachment>("FileAttachments"); }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [Aggregated]
        [Association("Incident-IncidentForms", typeof(IncidentForm))]
        [NonCloneable]
        public XPCollection<IncidentForm> IncidentForms {
            get { return GetCollection<IncidentForm>("IncidentForms"); }
        }
        
        /// <summary>
        /// Shows the Weapon at the end of each IN_WeaponsUsed record in WeaponLinks; adding a
        /// weapon here creates a link record and removing one deletes it, while the protected
        /// WeaponLinks carries the actual association.
        /// </summary>
        [ManyToManyAlias("WeaponLinks", "Weapon")]
        public XPManyToManyAliasList<Weapon> WeaponsUsed {
            get { return ((XPManyToManyAliasList<Weapon>)(GetList<Weapon>("WeaponsUsed"))); }
        }

        [Association("IN_WeaponsUsed-Incident", typeof(IN_WeaponsUsed))]
        protected IList<IN_WeaponsUsed> WeaponLinks {
            get { return GetList<IN_WeaponsUsed>("WeaponLinks"); }
        }
        
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [NonCloneable]
        [Association("Incident-Injury", typeof(Injury))]
        [Aggregated]
        public XPCollection<Injury> Injury {
            get { return GetCollection<Injury>("Injury"); }
        }
                
        /// <summary>
        /// Aggregated ties the AdditionalFields object to this incident so it is saved and deleted
        /// with it; ExpandObjectMembers.Never keeps its members from being shown inline in the
        /// incident's views.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [Aggregated]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        [VisibleInDetailView(false)]
        public AdditionalFields AdditionalFields {
            get { return GetPropertyValue<AdditionalFields>("AdditionalFields"); }
            set { SetPropertyValue<AdditionalFields>("AdditionalFields", value); }
        }

        /// <summary>
        /// Many-to-many list of people built the same way as WeaponsUsed, over the GP_Incidents
        /// records in PrivateGPLinks; it is separate from the single GenericPerson reference.
        /// </summary>
        [ManyToManyAlias("PrivateGPLinks", "GenericPerson")]
        [VisibleInDetailView(false)]
        public XPManyToManyAliasList<GenericPerson> GenericPeople {
            get { return ((XPManyToManyAliasList<GenericPerson>)(GetList<GenericPerson>("GenericPeople"))); }
        }

        [Association("GP_Incidents-Incident", typeof(GP_Incidents))]
        protected IList<GP_Incidents> PrivateGPLinks {
            get { return GetList<GP_Incidents>("PrivateGPLinks"); }
        }

        /// <summary>
        /// DataSourceProperty makes the editor for adding items offer AvailableGPActivities instead
        /// of every GenericPerson_Activity.
        /// </summary>
        [VisibleInDetailView(false)]
        [DataSourceProperty("AvailableGPActivities")]
        [Association("Incident-GenericPerson_Activity", typeof(GenericPerson_Activity))]
        public XPCollection<GenericPerson_Activity> GenericPerson_Activity {
            get { return GetCollection<GenericPerson_Activity>("GenericPerson_Activity"); }
        }

        [Browsable(false)] //DO NOT DELETE, required for DataSourceProperty
        public XPCollection<GenericPerson_Activity> AvailableGPActivities {
            get {
                // Built once per person and then reused. It lists only activities of the incident's person
                // that are not yet attached to any incident.
                if (availableGPActivities == null) {
                    // With one operand the And group is just "Incident is null", so only sessions
                    // not yet attached to any incident pass.
                    GroupOperator operandsAndNull = new GroupOperator(GroupOperatorType.And, new NullOperator("Incident"));
                    // Without a person there is nothing to filter, so null is returned and nothing
                    // is cached; the next read tries again.
                    if(genericPerson != null ) {
                        // Filters the person's own ActivitySessions collection rather than
                        // querying every activity, and keeps the result until GenericPerson is set
                        // again.
                        availableGPActivities = new XPCollection<GenericPerson_Activity>(genericPerson.ActivitySessions, operandsAndNull);
                        return availableGPActivities;
                    }
                    else
                        return null;

                }
                else
                    return availableGPActivities;
            }
        }


        /// <summary>
        /// Link records that each tie one alleged abuser to this incident together with a
        /// relationship and notes; the association name matches the Incident reference on
        /// Abuser_Incidents.
        /// </summary>
        [Association("Incident-Abuser_Incidents", typeof(Abuser_Incidents))]
        public XPCollection<Abuser_Incidents> Abuser_Incidents
        {
            get
            {
                return GetCollection<Abuser_Incidents>("Abuser_Incidents");
            }
        }


    }
}

/*
 * Stores one legal service entry for a GenericPerson as a persisted XPO object. The entry holds
 * dates, a type, an issue, a client legal status, a reason, free-text notes and a lawyer, together
 * with owned file attachments, surveys and an AdditionalFields record, plus a link to the staff
 * involved. A new entry gets its own AdditionalFields in AfterConstruction. Most scalar members go
 * through the name-keyed GetPropertyValue and SetPropertyValue, while the two person references
 * use backing fields. View attributes decide which members XAF shows in list, lookup and detail
 * views.
 */
using System;
using DevExpress.Xpo;
using MilaRix;
using DevExpress.ExpressApp;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using OmegaSecurity;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Staffing;
using DevExpress.ExpressApp.I18n;
using DevExpress.ExpressApp.Localization;

namespace DALMERO.Module.Models.LegalServices

{
    /// <summary>
    /// Sets the icon XAF shows for this class.
    /// </summary>
    [ImageName("Legal")]
    public class LegalService : BaseObject
    {
        public LegalService(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// Runs only for entries newly created in a Session, not for loaded ones, so existing
        /// entries keep their stored AdditionalFields.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
            // Created in the same Session, so it is saved in the same commit as this entry and,
            // being aggregated, is owned by it.
            AdditionalFields = new AdditionalFields(Session);
        }
        [VisibleInListView(true)]
        [VisibleInLookupListView(true)]
        public DateTime ServiceDate
        {
            get
            {
                // Convert.ToDateTime turns an unset (null) value into DateTime.MinValue, so a new
                // entry reads that until a date is assigned.
                return Convert.ToDateTime(GetPropertyValue("ServiceDate"));
            }
            set
            {
                SetPropertyValue("ServiceDate", value);
                

            } 

        }


        /// <summary>
        /// Backing field for GenericPerson, returned directly by the getter and written by the ref
        /// overload of SetPropertyValue, which also raises the change notice.
        /// </summary>
        GenericPerson person;
        /// <summary>
        /// The association name must match the collection on GenericPerson, and it differs from the
        /// other-person one, so the two references fill separate collections.
        /// </summary>
        [Association("GenericPerson-LegalService", typeof(GenericPerson))]
        public GenericPerson GenericPerson
        {
            get
            {
                return person;
            }
            set
            {
                SetPropertyValue("GenericPerson", ref person, value);
                

            }
        }

        GenericPerson otherPerson;
        /// <summary>
        /// The attributes below hide this reference from lookup, detail and list views.
        /// </summary>
        [Association("GenericPerson-LegalServiceOtherPersonInvolved", typeof(GenericPerson))]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public GenericPerson LegalServicesOtherPersonInvolved
        {
            get
            {
                return otherPerson;
            }
            set
            {
                SetPropertyValue("LegalServicesOtherPersonInvolved", ref otherPerson, value);
                

            }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime HearingDate
        {
            get
            {
                // Converted the same way as ServiceDate, so an unset hearing date reads as
                // DateTime.MinValue.
                return Convert.ToDateTime(GetPropertyValue("HearingDate"));
            }
            set
            {
                SetPropertyValue("HearingDate", value);
                

            }
        }

        [VisibleInListView(true)]
        [VisibleInLookupListView(false)]
        public LegalServiceType LegalServiceType
        {
            get
            {
                // The cast assumes the stored value is a LegalServiceType, and the name passed
                // must equal the property name.
                return (LegalServiceType)GetPropertyValue("LegalServiceType");
            }
            set
            {
                SetPropertyValue("LegalServiceType", value);
                

            }
        }

        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public LegalServiceIssue LegalServiceIssue
        {
            get
            {
                return (LegalServiceIssue)GetPropertyValue("LegalServiceIssue");
            }
            set
            {
                SetPropertyValue("LegalServiceIssue", value);
                

            }
        }

        [VisibleInListView(true)]
        [VisibleInLookupListView(false)]
        public ClientLegalStatus ClientLegalStatus
        {
            get
            {
                return (ClientLegalStatus) GetPropertyValue("ClientLegalStatus");
            }
            set
            {
                SetPropertyValue("ClientLegalStatus", value);
                

            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(true)]
        public LegalServiceReason Reason
        {
            get
            {
                return (LegalServiceReason)GetPropertyValue("Reason");
            }
            set
            {
                SetPropertyValue("Reason", value);
                

            }
        }

        /// <summary>
        /// Size(-1) maps the notes to an unlimited-length text column instead of the default string
        /// size.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [Size(-1)]
        public string LegalNotes
        {
            get
            {
                return (string)GetPropertyValue("LegalNotes");
            }
            set
            {
                SetPropertyValue("LegalNotes", value);
                

            }
        }

        /// <summary>
        /// Hidden from list, lookup and detail views, so it is not shown in those views.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public Lawyer Lawyer
        {
            get
            {
                return (Lawyer)GetPropertyValue("Lawyer");
            }
            set
            {
                SetPropertyValue("Lawyer", value);
                

            }
        }

        /// <summary>
        /// Aggregated makes the attachments part of this entry, so they are edited with it and
        /// deleted along with it, and NonCloneable leaves them out when the entry is cloned.
        /// </summary>
        [NonCloneable]
        [Aggregated]
        [Association("LegalService-FileAttachment", typeof(FileAttachment))]
        public XPCollection<FileAttachment> FileAttachments
        {
            get
            {
                // GetCollection builds the association collection on first access and returns that
                // same collection on later calls.
                return GetCollection<FileAttachment>("FileAttachments");
            }
        }

        /// <summary>
        /// Not aggregated, so staff records exist on their own and are not deleted with this entry.
        /// </summary>
        [Association("LegalService-Staff", typeof(Staff))]
        public XPCollection<Staff> StaffInvolved
        {
            get
            {
                return GetCollection<Staff>("StaffInvolved");
            }
        }
        /// <summary>
        /// Hidden in every view and never expanded inline, and Aggregated ties its lifetime to this
        /// entry.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [Aggregated]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        [VisibleInDetailView(false)]
        public AdditionalFields AdditionalFields
        {
            get
            {
                return GetPropertyValue<AdditionalFields>("AdditionalFields");
            }
            set
            {
                SetPropertyValue("AdditionalFields", value);


            }
        }
        
        /// <summary>
        /// Owned and left out of clones like FileAttachments, but hidden from the detail view.
        /// </summary>
        [VisibleInDetailView(false)]
        [Aggregated]
        [Association("LegalService-Survey", typeof(Survey))]
        [NonCloneable]
        public XPCollection<Survey> Survey
        {
            get
            {
                return GetCollection<Survey>("Survey");
            }
        }


      
    }

}

/*
 * Records a child's school for a span of time, with the school's address and phone owned by the
 * record. Each new record gets an empty address and phone created in its own session and an
 * effective date of now, so all three are saved together. The record belongs to one Child through
 * a named association.
 */
using System;
using System.ComponentModel;
using DALMERO.Module.Models.Clients;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;
using MilaRix;
using OmegaAddresses.Models;
using OmegaPhones.Models;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("SchoolName")]
    public class SchoolInformation : BaseObject
    {
        public SchoolInformation(Session session) : base(session) { }
        
        /// <summary>
        /// Runs only when a new object is created, not when one is loaded, so the address and phone
        /// of stored records are never replaced here.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            //Address
            SchoolAddress = new GenericAddress(Session);

            //Phone Number
            SchoolPhone = new GenericPhone(Session);

            EffectiveDate = DateTime.Now;
        }

        [VisibleInListView(true)]
        [VisibleInLookupListView(true)]
        public string SchoolName
        {
            get { return (string)GetPropertyValue("SchoolName"); }
            set { SetPropertyValue<string>("SchoolName", value); }
        }

        [VisibleInListView(true)]
        [VisibleInLookupListView(true)]
        public DateTime EffectiveDate
        {
            // Convert.ToDateTime turns an unset (null) value into DateTime.MinValue rather than
            // throwing.
            get { return Convert.ToDateTime(GetPropertyValue("EffectiveDate")); }
            set { SetPropertyValue<DateTime>("EffectiveDate", value); }
        }

        [VisibleInListView(true)]
        [VisibleInLookupListView(true)]
        public DateTime EndDate
        {
            // EndDate is not set on creation, so a new record reads DateTime.MinValue here until a
            // value is stored.
            get { return Convert.ToDateTime(GetPropertyValue("EndDate")); }
            set { SetPropertyValue<DateTime>("EndDate", value); }
        }

        [VisibleInListView(true)]
        [VisibleInLookupListView(true)]
        public string TeacherName
        {
            get { return (string)GetPropertyValue("TeacherName"); }
            set { SetPropertyValue<string>("TeacherName", value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string Principal
        {
            get { return (string)GetPropertyValue("Principal"); }
            set { SetPropertyValue<string>("Principal", value); }
        }

        /// <summary>
        /// Aggregated makes the address part of this record, so it is saved and deleted with it.
        /// ExpandObjectMembers.Never keeps the address fields from being spread inline in the
        /// parent's view.
        /// </summary>
        [Aggregated()]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public GenericAddress SchoolAddress
        {
            get { return (GenericAddress)GetPropertyValue("SchoolAddress"); }
            set { SetPropertyValue<GenericAddress>("SchoolAddress", value); }
        }

        [Aggregated()]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public GenericPhone SchoolPhone
        {
            get { return (GenericPhone)GetPropertyValue("SchoolPhone"); }
            set { SetPropertyValue<GenericPhone>("SchoolPhone", value); }
        }

        private Child child;
        /// <summary>
        /// The name must match the association declared on Child. SetPropertyValue stores the value
        /// into the field and raises the change notice.
        /// </summary>
        [Association("Child-SchoolInformation")]
        public Child Child
        {
            get { return child; }
            set { SetPropertyValue<Child>("Child", ref child, value); }
        }
    }
}

/*
 * Stores a survey filled in for a person, holding its answers as a ResponseSet and optionally
 * linked to an activity or a legal service. New surveys are dated now. Before each save, OnSaving
 * rebuilds the stored display name from the response field set's name and the survey date. Name is
 * therefore read-only and only changes when the survey is saved.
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
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Interfaces;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.IntermediateObjects;
using MilaRix.Models;
using DALMERO.Module.Models.LegalServices;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    [ImageName("BO_Survey")]
    [VisibleInReports(true)]
    [NavigationItem(true)]
    public class Survey : BaseObject, IRequireFieldSetSource
    {
        public Survey(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            //Survey Date
            SurveyDate = DateTime.Now;
        }

        protected override void OnSaving()
        {
            // ObjectFormatter fills each braced member path from this survey. For example, a field
            // set named Intake gives "Intake" followed by the survey date in parentheses. The
            // result is written straight to the field, without a change notice, before
            // base.OnSaving runs.
            name = ObjectFormatter.Format("{Responses.FieldSet.Name} ({SurveyDate})", this);
            
            base.OnSaving();
        }

        /// <summary>
        /// The private field is what XPO stores, in a column named Name holding up to 200
        /// characters. The public property below is marked non-persistent so the same value is not
        /// mapped twice.
        /// </summary>
        [SizeAttribute(200)]
        [Persistent("Name")]
        private string name;
        [NonPersistent]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public string Name { get { return name; } }


        private GenericPerson genericPerson;
        [Association("GenericPerson-Survey")]
        public GenericPerson GenericPerson
        {
            get { return genericPerson; }
            set { SetPropertyValue<GenericPerson>("GenericPerson", ref genericPerson, value); }
        }

        /// <summary>
        /// Activity and LegalService are hidden in every view, so they cannot be edited through the
        /// survey's own list, lookup or detail views.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [Association("Activity-Survey", typeof(Activity))]
        public Activity Activity
        {
            get { return GetPropertyValue<Activity>("Activity"); }
            set { SetPropertyValue<Activity>("Activity", value); }
        }

        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [Association("LegalService-Survey", typeof(LegalService))]
        public LegalService LegalService
        {
            get { return GetPropertyValue<LegalService>("LegalService"); }
            set { SetPropertyValue<LegalService>("LegalService", value); }
        }

        public DateTime SurveyDate
        {
            get { return Convert.ToDateTime(GetPropertyValue("SurveyDate")); }
            set { SetPropertyValue<DateTime>("SurveyDate", value); }
        }

        /// <summary>
        /// SurveyType and FormType are plain references with no association, so the records they
        /// point to hold no list of surveys.
        /// </summary>
        public SurveyType SurveyType
        {
            get { return (SurveyType)GetPropertyValue("SurveyType"); }
            set { SetPropertyValue<SurveyType>("SurveyType", value); }
        }

        public FormType FormType
        {
            get { return (FormType)GetPropertyValue("FormType"); }
            set { SetPropertyValue<FormType>("FormType", value); }
        }

        public ResponseSet Responses
        {
            get { return GetPropertyValue<ResponseSet>("Responses"); }
            set { SetPropertyValue<ResponseSet>("Responses", value); }
        }
    }
}

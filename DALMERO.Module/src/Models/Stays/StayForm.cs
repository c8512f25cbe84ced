using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.ResponseSets;
using MilaRix.Enumerations;
using LandaTec.Module.Interfaces;
using DevExpress.ExpressApp.Model;
using DALMERO.Module.Models.Generic;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Staffing;
using MilaRix.Utils;
using DevExpress.ExpressApp.Utils;
using DevExpress.Data.Filtering;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Models.Stays
{
    /// <summary>
    /// Details of any forms completed for the client.
    /// </summary>
    [VisibleInReports(true)]
    public class StayForm : BaseObject, IRequireFieldSetSource
    {
        /// <summary>
        /// Details of any forms completed for the client.
        /// </summary>
        public StayForm(Session session) : base(session) { }

        /// <summary>
        /// Stay for which this form has been created
        /// </summary>
        [Association("Stay-StayForms", typeof(Stay))]
        public Stay Stay
        {
            // Stay and StayForms form a two-way association; setting Stay adds this form to that
            // stay's StayForms collection.
            get { return GetPropertyValue<Stay>("Stay"); }
            set { SetPropertyValue<Stay>("Stay", value); }
        }        

        /// <summary>
        /// Date the survey was completed.
        /// </summary>
        public DateTime SurveyDate
        {
            // A null stored date reads back as DateTime.MinValue.
            get { return Convert.ToDateTime(GetPropertyValue("SurveyDate")); }
            set { SetPropertyValue<DateTime>("SurveyDate", value); }
        }
        /// <summary>
        /// Type of survey performed for the stay.
        /// </summary>
        public SurveyType SurveyType
        {
            // The cast from GetPropertyValue fails if the stored value is null and SurveyType is a
            // value type.
            get { return (SurveyType)GetPropertyValue("SurveyType"); }
            set { SetPropertyValue<SurveyType>("SurveyType", value); }
        }

        /// <summary>
        /// Contains all of the client's responses to all of the questions in this survey.
        /// </summary>
        public ResponseSet Responses
        {
            // One response set per form; it holds the client's answers to this survey.
            get { return GetPropertyValue<ResponseSet>("Responses"); }
            set { SetPropertyValue<ResponseSet>("Responses", value); }
        }
    }
}

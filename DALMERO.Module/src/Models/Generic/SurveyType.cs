/*
 * Stores a named category of survey, shown with the survey icon and chosen through
 * Survey.SurveyType. Name is required, unique and indexed. Because Survey uses a plain reference,
 * this type keeps no list of its surveys.
 */
using System.ComponentModel;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    [ImageName("BO_Survey")]
    public class SurveyType : BaseObject
    {
        public SurveyType(Session session) : base(session) { }

        [RuleRequiredField]
        [Indexed]
        [RuleUniqueValue]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

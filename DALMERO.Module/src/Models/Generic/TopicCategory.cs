/*
 * Stores a named category that Topic records point to through their plain TopicCategory reference.
 * Name is required and indexed and, unlike Topic.Name, must be unique. It is held in a backing
 * field set through SetPropertyValue.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DALMERO.Module.Models.Activities;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class TopicCategory : BaseObject
    {
        public TopicCategory(Session session) : base(session) { }

        private string _Name;
        [Indexed]
        [RuleUniqueValue]        
        [RuleRequiredField]
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }
        
    }
}

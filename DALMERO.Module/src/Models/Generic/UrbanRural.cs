/*
 * Stores a named lookup value shown by its Name. Name lives in a backing field written through
 * SetPropertyValue. It must be present and unique, and its index is not unique, so the validation
 * rule alone blocks duplicates.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class UrbanRural : BaseObject
    {
        public UrbanRural(Session session) : base(session) { }

        private string _Name;
        [RuleRequiredField]
        [RuleUniqueValue]
        [Indexed]
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        
    }
}

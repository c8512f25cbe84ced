/*
 * Stores a named reason for a termination, used as a lookup value. Name is required and unique by
 * validation rule. Its index is not unique, so duplicates are stopped only by the validation rule.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class TerminationReason : BaseObject
    {
        public TerminationReason(Session session) : base(session) { }

        [RuleUniqueValue]
        [RuleRequiredField]
        [Indexed]
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

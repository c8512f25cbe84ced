/*
 * Stores a named reason for transportation, used as a lookup value displayed by its Name. Name is
 * required and must be unique. The database index on it is not unique, so duplicates are caught
 * only by the validation rule.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.BaseImpl;
using MilaRix.Attributes;

namespace DALMERO.Module.Models.Generic
{
    [AllowBackup(true)]
    [DefaultProperty("Name")]
    public class TransportationReason : BaseObject
    {
        public TransportationReason(Session session) : base(session) { }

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

/*
 * Stores a named reason for a suspension, used as a lookup value displayed by Name. Under XAF
 * validation, which runs when the object is saved, Name must be filled in and unique. The column
 * is also indexed for lookups.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class SuspensionReason : BaseObject
    {
        public SuspensionReason(Session session) : base(session) { }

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

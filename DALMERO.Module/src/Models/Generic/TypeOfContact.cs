/*
 * Stores a named type of contact, used as a lookup value shown by its Name. Name must be present
 * and unique under XAF validation. Its database index is not unique, so the rule is what keeps
 * names distinct.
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
    public class TypeOfContact : BaseObject
    {
        public TypeOfContact(Session session) : base(session) { }

        [Indexed]
        [RuleUniqueValue]
        [RuleRequiredField]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

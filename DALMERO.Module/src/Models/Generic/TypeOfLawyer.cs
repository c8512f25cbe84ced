/*
 * Stores a named type of lawyer, used as a lookup value displayed by Name. Name is required and
 * unique by validation rule, and it is indexed. Its value sits in XPO's internal property store,
 * not in a declared field.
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
    public class TypeOfLawyer : BaseObject
    {
        public TypeOfLawyer(Session session) : base(session) { }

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

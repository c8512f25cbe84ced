/*
 * Stores a named lookup value for sexual orientation, shown by its Name. XAF validation rules
 * require the name and keep it unique, and the column is indexed. The value lives in XPO's
 * internal store rather than in a declared field.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using MilaRix.Attributes;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [AllowBackup(true)]
    [DefaultProperty("Name")]
    public class SexualOrientation : BaseObject
    {
        public SexualOrientation(Session session) : base(session) { }

        [Indexed]
        [RuleRequiredField]
        [RuleUniqueValue]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }    
    }
}

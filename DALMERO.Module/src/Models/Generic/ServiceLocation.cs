/*
 * Stores a named place where services are delivered, used as a lookup value. Name must be present
 * and unique and is indexed. It has no backing field: XPO keeps the value internally through
 * GetPropertyValue and SetPropertyValue.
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
    public class ServiceLocation : BaseObject
    {
        public ServiceLocation(Session session) : base(session) { }

        [RuleUniqueValue]
        [Indexed]
        [RuleRequiredField]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}

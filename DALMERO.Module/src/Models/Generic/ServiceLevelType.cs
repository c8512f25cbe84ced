/*
 * Stores a named type of service level, used as a lookup value and shown by its Name, which must
 * be present and unique and is indexed.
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
    public class ServiceLevelType : BaseObject
    {
        public ServiceLevelType(Session session) : base(session) { }

        private string _Name;
        [RuleUniqueValue]
        [RuleRequiredField]
        [Indexed]
        public string Name
        {
            get { return _Name; }
            // Goes through SetPropertyValue so a change notification fires. Assigning _Name
            // directly would not raise it.
            set { SetPropertyValue("Name", ref _Name, value); }
        }
        
    }
}

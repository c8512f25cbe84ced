/*
 * Stores a named reason for a service level, used as a lookup value. Name is kept in a backing
 * field, must be present and unique, and is indexed.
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
    public class ServiceLevelReason : BaseObject
    {
        public ServiceLevelReason(Session session) : base(session) { }

        private string _Name;
        [RuleUniqueValue]
        [RuleRequiredField]
        [Indexed]
        public string Name
        {
            get { return _Name; }
            // SetPropertyValue writes the field and raises the change notice, which a plain
            // assignment to _Name would skip.
            set { SetPropertyValue("Name", ref _Name, value); }
        }
        
    }
}

/*
 * Persistent lookup of category names for checklist items, with validation that requires each name
 * to be present and unique among categories.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

namespace DALMERO.Module.Models.CheckLists {
    public class CheckListItemCategory : BaseObject {
        public CheckListItemCategory(Session session) : base(session) { }

        public override void AfterConstruction() {
            base.AfterConstruction();
        }

        /// <summary>
        /// These validation rules are checked on save by default, so saving a category with a blank
        /// name, or with a name another category already uses, fails.
        /// </summary>
        [Indexed][RuleUniqueValue][RuleRequiredField] 
        public string Name {
            get {
                return (string)base.GetPropertyValue("Name");
            }
            set {
                base.SetPropertyValue<string>("Name", value );                
            }
        }
    }
}

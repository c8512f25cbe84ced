/*
 * A named category used to group FieldSets.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using LandaTec.Module.Models.ResponseSets;

namespace LandaTec.Module.Models.FieldSets {
	public class FieldSetCategory : BaseObject {
		public FieldSetCategory(Session session) : base(session) {
        }

    #region Properties

        /// <summary>
        /// The name is required on save, must be unique among categories, and is indexed for
        /// lookups.
        /// </summary>
        [Indexed]
        [RuleRequiredField()]
        [RuleUniqueValue()]
        public string Name {
            set { SetPropertyValue<string>("Name", value); }
            get { return GetPropertyValue<string>("Name"); }
        }

    #endregion Properties

    }
}

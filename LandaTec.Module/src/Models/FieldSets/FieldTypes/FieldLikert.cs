/*
 * Likert-scale field kind with a persisted, editable option count.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Models.FieldSets.FieldTypes {
	public class FieldLikert : Field {
        public FieldLikert(Session session) : base(session) { }

        /// <summary>
        /// New fields start with 4 options; loaded records keep their stored count.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            NumberOfOptions = 4;
        }

        public int NumberOfOptions {
            get { return GetPropertyValue<int>("NumberOfOptions"); }
            set { SetPropertyValue<int>("NumberOfOptions", value); }
        }
	}
}

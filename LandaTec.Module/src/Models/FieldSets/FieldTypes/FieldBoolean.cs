/*
 * Check-box field kind; it adds no members, and its AfterConstruction override only calls the
 * base.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Models.FieldSets.FieldTypes {
	public class FieldBoolean : Field {
		public FieldBoolean(Session session) : base(session) {}
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}

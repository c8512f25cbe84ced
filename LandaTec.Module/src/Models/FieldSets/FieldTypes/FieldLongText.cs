/*
 * Long-text field kind; it adds no members beyond Field.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Models.FieldSets.FieldTypes {
	public class FieldLongText : Field {
		public FieldLongText(Session session) : base(session) { }
    }
}

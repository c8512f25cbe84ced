/*
 * Whole-number field kind whose format string is fixed at "N0" and not stored, so unlike
 * FieldDecimal it cannot vary per field.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Models.FieldSets.FieldTypes {
    public class FieldInteger : Field, IHaveFormatString
    {
		public FieldInteger(Session session) : base(session) {
        }
        
        public string FormatString{
            get { return "N0"; }
        }
	}
}

/*
 * Decimal field kind with an editable, persisted format string that new objects start as "N2". In
 * en-US, 1234.5 formats as "1,234.50".
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Models.FieldSets.FieldTypes {
	public class FieldDecimal : Field, IHaveFormatString {
		public FieldDecimal(Session session) : base(session) {}
        /// <summary>
        /// Set only in AfterConstruction, so a loaded field keeps its stored format.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            FormatString = "N2";
        }
        public string FormatString {
            get { return GetPropertyValue<string>("FormatString"); }
            set { SetPropertyValue<string>("FormatString", value); }
        }
    }
}

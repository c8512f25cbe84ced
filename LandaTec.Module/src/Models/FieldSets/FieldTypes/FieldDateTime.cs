/*
 * Date/time field kind that adds one persisted flag, SetCurrentDate, with no logic attached to it
 * in this class.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Models.FieldSets.FieldTypes {
	public class FieldDateTime : Field {
		public FieldDateTime(Session session) : base(session) {}
        public bool SetCurrentDate {
            get { return GetPropertyValue<bool>("SetCurrentDate"); }
            set { SetPropertyValue<bool>("SetCurrentDate", value); }
        }
    }
}

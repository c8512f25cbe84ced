/*
 * Caption field kind with a Bold flag, stored in a backing field through the ref overload of
 * SetPropertyValue so change notification still fires.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace LandaTec.Module.Models.FieldSets.FieldTypes {
	public class FieldCaption : Field {
		public FieldCaption(Session session) : base(session) {}

    #region Properties
        private bool _Bold;

        public bool Bold {
            get { return _Bold; }
            set { SetPropertyValue<bool>("Bold", ref _Bold, value); }
        }
    #endregion Properties
	}
}

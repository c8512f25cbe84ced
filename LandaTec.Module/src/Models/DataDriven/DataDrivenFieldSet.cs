/*
 * Persists a link to a FieldSet together with five free string values: object type name, type
 * name, property name, strValue and Value. Each property reads and writes through XPO's
 * GetPropertyValue and SetPropertyValue, so the session tracks changes and raises notifications.
 * The class has no logic of its own.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Models.DataDriven {
	public class DataDrivenFieldSet : BaseObject {
		public DataDrivenFieldSet(Session session) : base(session) {
        }

    #region Properties

        public FieldSet FieldSet {
            get { return GetPropertyValue<FieldSet>("FieldSet"); }
            set { SetPropertyValue<FieldSet>("FieldSet", value); }
        }
        
        public string ObjectTypeName {
            set { SetPropertyValue<string>("ObjectTypeName", value); }
            get { return (string)GetPropertyValue("ObjectTypeName"); }
        }

        public string TypeName {
            set { SetPropertyValue<string>("TypeName", value); }
            get { return (string)GetPropertyValue("TypeName"); }
        }

        public string PropertyName {
            get { return (string)GetPropertyValue("PropertyName"); }
            set { SetPropertyValue<string>("PropertyName", value); }
        }

        /// <summary>
        /// strValue and Value are stored separately, and nothing in this class keeps them in step.
        /// </summary>
        public string strValue {
            set { SetPropertyValue<string>("strValue", value); }
            get { return (string)GetPropertyValue("strValue"); }
        }

        public string Value {
           get { return (string)GetPropertyValue("Value"); }
           set { SetPropertyValue<string>("Value", value); }
        }

    #endregion Properties

    }
}

/*
 * Places a Field inside a FieldSet with settings for that placement: required, order, comments
 * allowed, default value, visibility, indent and linked shortcuts. It is the reference side of the
 * FieldSet-FieldDetails association. When it is attached to a set outside load or save, it takes
 * an Order 10 above the set's highest, so new entries sort last.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using System.Linq;
using LandaTec.Module.Models.ResponseSets;

namespace LandaTec.Module.Models.FieldSets {
	[DefaultProperty("Field")]
    [VisibleInReports]
	public class FieldDetails : BaseObject {
		public FieldDetails(Session session) : base(session) { }

    #region Properties

        private int _Indent;
        
        /// <summary>
        /// AfterConstruction runs only for newly created objects, so loaded records keep their
        /// stored VisibleByDefault.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            VisibleByDefault = true;
        }

        [RuleRequiredField("FieldDetails_Field", DefaultContexts.Save)]
        public Field Field{
            get { return GetPropertyValue<Field>("Field"); }
            set { SetPropertyValue<Field>("Field", value); }
        }

        public bool Required {
            get { return GetPropertyValue<bool>("Required"); }
            set { SetPropertyValue<bool>("Required", value); }
        }

        public int Order {
            get { return GetPropertyValue<int>("Order"); }
            set { SetPropertyValue<int>("Order", value); }
        }

        public bool AllowComments {
            get { return GetPropertyValue<bool>("AllowComments"); }
            set { SetPropertyValue<bool>("AllowComments", value); }
        }

        public bool VisibleByDefault {
            get { return GetPropertyValue<bool>("VisibleByDefault"); }
            set { SetPropertyValue<bool>("VisibleByDefault", value); }
        }

        [Association("FieldSet-FieldDetails")]
        public FieldSet FieldSet {
            get { return (FieldSet)GetPropertyValue("FieldSet"); }
            // Order is filled only when the object is neither loading nor saving, the set is not
            // null and Order is still 0. An empty set gives 10. A set holding orders 10 and 20
            // gives 30, which leaves gaps for inserting entries later.
            set {
                SetPropertyValue<FieldSet>("FieldSet", value);
                if (!IsLoading && !IsSaving && value != null && this.Order == 0) {
                    if(value.FieldDetails.Count == 0) {
                        this.Order = 10;
                    } else {
                        this.Order = value.FieldDetails.Max(x => x.Order) + 10;
                    }
                }
            }
        }

        public string DefaultValue {
            get { return GetPropertyValue<string>("DefaultValue"); }
            set { SetPropertyValue<string>("DefaultValue", value); }
        }

        /// <summary>
        /// Backed by _Indent through the ref overload of SetPropertyValue, so change notification
        /// still fires.
        /// </summary>
        public int Indent { 
            get { return _Indent; }
            set { SetPropertyValue<int>("Indent", ref _Indent, value); }
        }
        
        /// <summary>
        /// Many-to-many link, paired with FieldShortcut.FieldDetailShortcuts.
        /// </summary>
        [Association("FieldShortcut-FieldDetails", typeof(FieldShortcuts.FieldShortcut))]
        public XPCollection<FieldShortcuts.FieldShortcut> LinkedFieldShortcuts {
            get { return GetCollection<FieldShortcuts.FieldShortcut>("LinkedFieldShortcuts"); }
        }

    #endregion Properties
	}
}

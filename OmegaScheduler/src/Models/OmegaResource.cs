/*
 * Abstract persistent base for scheduler resources: each has an indexed caption, a sort order, an
 * active flag and a colour stored as an ARGB integer, and exposes its Oid as Id. New resources
 * start white and active.
 */
using DevExpress.ExpressApp.DC;
using System.Drawing;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Model;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using OmegaScheduler.Interfaces;

namespace OmegaScheduler.Models {
    [NonPersistent, DefaultProperty("Caption")]
    public abstract class OmegaResource : BaseObject, IResource {
        /// <summary>
        /// Colour kept as the integer from Color.ToArgb, so the Color property converts on every
        /// read and write.
        /// </summary>
        [Persistent("Color")]
        private int color;
        public OmegaResource(Session session) : base(session) { }
        public override void AfterConstruction() {
            base.AfterConstruction();
            color = Color.White.ToArgb();
            Active = true;
        }

        [Indexed]
        public string Caption {
            get { return GetPropertyValue<string>("Caption"); }
            set { SetPropertyValue<string>("Caption", value); }
        }

        [VisibleInLookupListView(false)]
        public int SortOrder {
            get { return GetPropertyValue<int>("SortOrder"); }
            set { SetPropertyValue<int>("SortOrder", value); }
        }

        [PersistentAlias("color")]
        public Color Color {
            get { return Color.FromArgb(color); }
            set {
                int old = color;
                color = value.ToArgb();
                // The notification names the field and passes integers, not the Color property and
                // Color values.
                OnChanged("color", old, value.ToArgb());
            }
        }

        private bool _Active;
        public bool Active {
            get { return _Active; }
            set { SetPropertyValue("Active", ref _Active, value); }
        }

        [Browsable(false), NonPersistent]
        public object Id {
            get { return Oid; }
        }

        /// <summary>
        /// The same colour as an OLE integer from ColorTranslator.ToOle, with red in the low byte
        /// and alpha dropped.
        /// </summary>
        [Browsable(false), NonPersistent]
        public int OleColor {
            get { return System.Drawing.ColorTranslator.ToOle(Color.FromArgb(color)); }
        }
    }
}

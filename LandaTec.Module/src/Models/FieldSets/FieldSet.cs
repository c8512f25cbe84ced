/*
 * A named, categorized set of FieldDetails. It also holds aggregated FieldShortcuts, a stored
 * layout string and a non-persistent slot for a ResponseSet. Before each save, whatever
 * ResponseSet sits in that slot is deleted. AllFieldDetails returns every Field in the session,
 * not only those in this set.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.ResponseSets;

namespace LandaTec.Module.Models.FieldSets {
    [ImageName("FieldSets")]
    [NavigationItem(true)]
    [VisibleInReports]
	public class FieldSet : BaseObject {
		public FieldSet(Session session) : base(session) { }

    #region Properties
        /// <summary>
        /// ResponseSet is non-persistent, so this check only sees an object assigned in memory
        /// during this object's lifetime. That object is marked deleted before the base save runs.
        /// </summary>
        protected override void OnSaving() {
            if (ResponseSet != null) {
                ResponseSet.Delete();
            }
            base.OnSaving();
        }
        [Indexed]
        public string Name {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        public FieldSetStyle FieldSetStyle {
            get { return GetPropertyValue<FieldSetStyle>("FieldSetStyle"); }
            set { SetPropertyValue<FieldSetStyle>("FieldSetStyle", value); }
        }

        public FieldSetCategory Category {
            get { return GetPropertyValue<FieldSetCategory>("Category"); }
            set { SetPropertyValue<FieldSetCategory>("Category", value); }
        }

        /// <summary>
        /// Not aggregated, so deleting a set does not delete its FieldDetails.
        /// </summary>
        [Association("FieldSet-FieldDetails")]
        public XPCollection<FieldDetails> FieldDetails {
            get { return GetCollection<FieldDetails>("FieldDetails"); }
        }

        /// <summary>
        /// Aggregated, so shortcuts are owned by the set and deleted with it.
        /// </summary>
        [Aggregated]
        [Association("FieldSet-FieldShortcut")]
        public XPCollection<FieldShortcuts.FieldShortcut> FieldShortcut {
            get { return GetCollection<FieldShortcuts.FieldShortcut>("FieldShortcut"); }
        }

    #endregion Properties
        /// <summary>
        /// Hidden from the UI and stored without a length limit.
        /// </summary>
        [Browsable(false)]
        [Size(SizeAttribute.Unlimited)]
        public string Layout {
            get { return GetPropertyValue<string>("Layout"); }
            set { SetPropertyValue<string>("Layout", value); }
        }
        #region Collections to use with calculated columns
        /// <summary>
        /// Builds a new, unfiltered collection of all Field objects in the session on every read.
        /// </summary>
        public XPCollection<Field> AllFieldDetails {
            get { return new XPCollection<Field>(Session); }
        }
        #endregion

        #region Optimization. Keep generated ResponseSet for saving after the Commit
        /// <summary>
        /// Kept in memory only and hidden from every view.
        /// </summary>
        [NonPersistent, VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false)]
        public ResponseSet ResponseSet {
            get { return GetPropertyValue<ResponseSet>("ResponseSet"); }
            set { SetPropertyValue<ResponseSet>("ResponseSet", value); }
        }
        #endregion
    }
}

/*
 * Drop-down field kind that owns a list of options, each with a name, an order and a score. When
 * the field is loaded from storage, its option collection is sorted by ascending Order.
 * ResponseDropDown lists these options and copies the chosen option's score.
 */
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace LandaTec.Module.Models.FieldSets.FieldTypes {
	public class FieldDropDown : Field {
		public FieldDropDown(Session session) : base(session) { }

    #region Properties
        /// <summary>
        /// OnLoaded runs only for objects read from storage, so a newly created field's Options
        /// collection gets no sorting from here.
        /// </summary>
        protected override void OnLoaded() {
            base.OnLoaded();
            Options.Sorting.Add(new SortProperty("Order", SortingDirection.Ascending));
        }

        /// <summary>
        /// Aggregated, so options are deleted with their field.
        /// </summary>
        [Aggregated, Association("DropDownField-DropDownResponseOption", typeof(FieldDropDownResponseOption))]
        public XPCollection<FieldDropDownResponseOption> Options {
            get { return GetCollection<FieldDropDownResponseOption>("Options"); }
        }
    #endregion Properties
	}
    /// <summary>
    /// A single choice in a drop-down list, shown by its Name.
    /// </summary>
    [DefaultProperty("Name")]
	public class FieldDropDownResponseOption : BaseObject {

        private int _Score;

        public FieldDropDownResponseOption(Session session) : base(session) {
        }
        [Indexed]
        public string Name {
            get {
                return GetPropertyValue<string>("Name");
            }
            set {
                SetPropertyValue<string>("Name", value);
            }
        }
        public int Order {
            get {
                return GetPropertyValue<int>("Order");
            }
            set {
                SetPropertyValue<int>("Order", value);
            }
        }
        /// <summary>
        /// ResponseDropDown reads this through reflection and copies it into Response.Score when
        /// the option is chosen.
        /// </summary>
        public int Score {
            get {
                return _Score;
            }
            set {
                SetPropertyValue<int>("Score", ref _Score, value);
            }
        }

        /// <summary>
        /// Back reference for the DropDownField-DropDownResponseOption association.
        /// </summary>
        [Association("DropDownField-DropDownResponseOption")]
        public FieldDropDown DropDownField {
            get { return (FieldDropDown)GetPropertyValue("DropDownField"); }
            set { SetPropertyValue<FieldDropDown>("DropDownField", value); }
        }
    }
}

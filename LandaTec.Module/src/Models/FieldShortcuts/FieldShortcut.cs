/*
 * Maps one response value to a group of FieldDetails within a FieldSet. The link to the set is an
 * aggregated association, and the linked FieldDetails form a many-to-many association.
 * ShortcutFields renders the linked fields' texts as a single string.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Models.FieldShortcuts{
	public class FieldShortcut : BaseObject {
        public FieldShortcut(Session session) : base(session) { }

    #region Properties

        public string FieldResponseValue {
            get { return GetPropertyValue<string>("FieldResponseValue"); }
            set { SetPropertyValue<string>("FieldResponseValue", value); }
        }

        /// <summary>
        /// Outside save and load it joins each linked field's Text followed by a space, so "Age"
        /// and "Name" give "Age Name ". During save or load it returns whatever GetPropertyValue
        /// holds instead of walking the collection.
        /// </summary>
        public string ShortcutFields {
            get {
                if (!IsSaving && !IsLoading) {
                    string result = "";
                    foreach (FieldDetails item in FieldDetailShortcuts) {
                        result += String.Format("{0} ", item.Field.Text);
                    }
                    return result;
                }
                return GetPropertyValue<string>("ShortcutFields");
            }
        }

        /// <summary>
        /// The lookup offers the chosen FieldSet's FieldDetails. With no set chosen, SelectAll
        /// offers every FieldDetails.
        /// </summary>
        [DataSourceProperty("FieldSet.FieldDetails", DataSourcePropertyIsNullMode.SelectAll)]
        public FieldDetails FieldDetails {
            get { return (FieldDetails)GetPropertyValue("FieldDetails"); }
            set { SetPropertyValue<FieldDetails>("FieldDetails", value); }
        }

        [Association("FieldSet-FieldShortcut")]
        public FieldSet FieldSet {
            get { return GetPropertyValue<FieldSet>("FieldSet"); }
            set { SetPropertyValue<FieldSet>("FieldSet", value); }
        }

        /// <summary>
        /// Limited to the chosen set's FieldDetails in the same way, or to all of them when no set
        /// is chosen.
        /// </summary>
        [DataSourceProperty("FieldSet.FieldDetails", DataSourcePropertyIsNullMode.SelectAll)]
        [Association("FieldShortcut-FieldDetails")]
        public XPCollection<FieldDetails> FieldDetailShortcuts {
            get { return GetCollection<FieldDetails>("FieldDetailShortcuts"); }
        }

    #endregion Properties
    }
}

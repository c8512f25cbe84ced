/*
 * Drop-down response whose AnswerValue references one of the linked field's options. Choosing an
 * option copies its ToString text into Answer and, outside load and save, its Score into Score.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.FieldSets.FieldTypes;

namespace LandaTec.Module.Models.ResponseSets.ResponseTypes {
    public class ResponseDropDown : Response {
		public ResponseDropDown(Session session) : base(session) { }
      #region Properties
        /// <summary>
        /// The path casts the linked Field to FieldDropDown, so the lookup lists that field's
        /// Options.
        /// </summary>
        [DataSourceProperty("FieldDetails.Field.<FieldDropDown>Options")]
        public FieldDropDownResponseOption AnswerValue {
            get {
                return GetPropertyValue<FieldDropDownResponseOption>("AnswerValue");
            }
            set {
                SetPropertyValue<FieldDropDownResponseOption>("AnswerValue", value);
                // An option whose Oid is Guid.Empty is stored, but Answer and Score are left
                // unchanged.
                if (value != null && value.Oid == Guid.Empty) return;
                SetText(value);
                if (!IsLoading && !IsSaving) {
                    // With a null option no score is read through reflection, so clearing the
                    // choice goes through here too.
                    Score = Convert.ToInt32(value == null ? null : ReflectionHelper.GetMemberValue(value, "Score"));
                }
            }
        }
     #endregion Properties
    }
}

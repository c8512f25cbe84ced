/*
 * Non-persistent holder for a field's name, its kind chosen from the FieldTypes enum, and the
 * Field later created from them. Nothing in this class maps the enum to a Field subclass.
 * CreatedField is a plain .NET field, so XPO does not track changes to it.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

namespace LandaTec.Module.Models.FieldSets {
    [NonPersistent]
	public class FieldWrapper: BaseObject{
		public FieldWrapper(Session session) : base(session) { }
        /// <summary>
        /// The values take 0 upward in declaration order, so Text is the default kind.
        /// </summary>
        public enum FieldTypes {
            Text, LongText, DateTime, NumberWithoutDecimals, NumberWithDecimals, DropDownList, LikertScale, CheckBox, Caption
        }

        private Field createdField;
    #region Properties
        /// <summary>
        /// Name must be filled before save.
        /// </summary>
        [RuleRequiredField("FieldWrapper_Text", DefaultContexts.Save)]
        public string Name {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        public FieldTypes Type {
            get { return GetPropertyValue<FieldTypes>("Type"); }
            set { SetPropertyValue<FieldTypes>("Type", value); }
        }

        public Field CreatedField{
            get{ return createdField; }
            set{ createdField = value; }
        }

    #endregion Properties
	}
}

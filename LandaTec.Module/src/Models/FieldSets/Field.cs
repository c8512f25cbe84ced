/*
 * Base persistent class for every field kind. It holds the required, unlimited-length Text, and a
 * non-persistent FieldType caption worked out from the runtime subclass. The caption is cached in
 * one static dictionary shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace LandaTec.Module.Models.FieldSets {
	[DefaultProperty("Text")]
    [VisibleInReports]
	public class Field : BaseObject {
		public Field(Session session) : base(session) { }

    #region Properties

        /// <summary>
        /// Size(-1) makes the column unlimited in length.
        /// </summary>
        [RuleRequiredField("Field_Text", DefaultContexts.Save)]
        [Size(-1)]
		public string Text {
			get { return GetPropertyValue<string>("Text"); }
			set { SetPropertyValue<string>("Text",value); }
		}

        /// <summary>
        /// The first read for each concrete subclass stores its class caption; later reads for that
        /// subclass return the cached string.
        /// </summary>
        [NonPersistent]
        [VisibleInDetailView(false)]
		public string FieldType {
			get {
				if(!fieldTypes.ContainsKey(GetType())) {
					fieldTypes.Add(GetType(), CaptionHelper.GetClassCaption(GetType().FullName));
				}
				return fieldTypes[GetType()];
			}
		}

        private static Dictionary<Type, string> fieldTypes = new Dictionary<Type, string>();
    #endregion Properties
	}

}

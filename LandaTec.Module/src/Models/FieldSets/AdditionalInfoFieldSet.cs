/*
 * Attaches a FieldSet to a .NET type. The type is stored as its full name in the TypeName column
 * through a private field, and AttachedTo exposes it as a Type. The PersistentAlias lets criteria
 * on AttachedTo map to the stored name.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using LandaTec.Module.Models.ResponseSets;

namespace LandaTec.Module.Models.FieldSets {
	public class AdditionalInfoFieldSet : BaseObject {
        [Persistent("TypeName")]
        private string typeName;

        public AdditionalInfoFieldSet(Session session) : base(session) {
        }

    #region Properties

        /// <summary>
        /// The getter resolves the stored name with ReflectionHelper.GetType. The setter stores
        /// FullName (typeof(System.String) gives "System.String") or null, and writes the field
        /// directly rather than through SetPropertyValue.
        /// </summary>
        [PersistentAlias("typeName")]
        public Type AttachedTo {
            get { return ReflectionHelper.GetType(typeName); }
            set { typeName = value == null ? null : value.FullName; }
        }

        public FieldSet FieldSet {
            get { return GetPropertyValue<FieldSet>("FieldSet"); }
            set { SetPropertyValue<FieldSet>("FieldSet", value); }
        }
    #endregion Properties
        protected override void OnSaved() {
            base.OnSaved();
        }
    }
}

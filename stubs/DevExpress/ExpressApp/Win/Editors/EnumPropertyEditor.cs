// Stand-in for the framework: the Windows editor of enumeration members, a drop-down of the values; only what the program calls.
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;

namespace DevExpress.ExpressApp.Win.Editors
{
    [PropertyEditor(typeof(Enum), true)]
    public class EnumPropertyEditor : WinPropertyEditor
    {
        public EnumPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        public new ComboBoxEdit Control => (ComboBoxEdit)base.Control;

        protected override object CreateControlCore()
        {
            var edit = new ComboBoxEdit();
            // Items are the raw enumeration values shown by their names, not the captions the
            // framework's editor lists; a nullable member offers the underlying type's values.
            foreach (var value in Enum.GetValues(Nullable.GetUnderlyingType(MemberInfo.MemberType) ?? MemberInfo.MemberType)) edit.Properties.Items.Add(value);
            edit.EditValueChanged += (s, e) => OnControlValueChanged();
            return edit;
        }

        protected override void ReadValueCore() => Control.EditValue = PropertyValue;
        protected override object GetControlValueCore() => Control.EditValue;
    }
}

// Stand-in for the framework: the Windows editors of date, enumeration and integer members; only what the program calls.
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>A property editor whose control is one of the framework's value editors.</summary>
    public abstract class ValueEditPropertyEditor<TEdit> : WinPropertyEditor where TEdit : BaseEdit, new()
    {
        protected ValueEditPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        public new TEdit Control => (TEdit)base.Control;

        protected override object CreateControlCore()
        {
            var edit = new TEdit();
            edit.EditValueChanged += (s, e) => OnControlValueChanged();
            return edit;
        }

        protected override void ReadValueCore() => Control.EditValue = PropertyValue;
        protected override object GetControlValueCore() => Control.EditValue;
    }

    [PropertyEditor(typeof(DateTime), true)]
    public class DatePropertyEditor : ValueEditPropertyEditor<DateEdit>
    {
        public DatePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
    }

    [PropertyEditor(typeof(int), true)]
    public class IntegerPropertyEditor : ValueEditPropertyEditor<SpinEdit>
    {
        public IntegerPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
    }

    [PropertyEditor(typeof(Enum), true)]
    public class EnumPropertyEditor : ValueEditPropertyEditor<ComboBoxEdit>
    {
        public EnumPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            var edit = (ComboBoxEdit)base.CreateControlCore();
            foreach (var value in Enum.GetValues(Nullable.GetUnderlyingType(MemberInfo.MemberType) ?? MemberInfo.MemberType)) edit.Items.Add(value);
            return edit;
        }
    }
}

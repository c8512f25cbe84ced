// Stand-in for the framework: the default Windows property editors of simple member types and the
// choice of a member's editor; only what the program calls.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.XtraEditors;

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>Chooses a member's editor: the model's (of the class or a base class), else one declared the default for its type, else the plain one for its kind.</summary>
    public class MemberEditorInfoCalculator
    {
        public Type GetEditorType(IModelMemberViewItem item)
        {
            if (item.PropertyEditorType != null) return item.PropertyEditorType;
            var member = item.ModelMember;
            // A member's settings in a base class's node hold for the subclasses too.
            for (var owner = (member?.Parent?.Parent as IModelClass)?.TypeInfo?.Type; owner != null; owner = owner.BaseType)
            {
                var editor = member.Application.BOModel.GetClass(owner).AllMembers[member.Name]?.PropertyEditorType;
                if (editor != null) return editor;
            }
            var type = member?.Type ?? typeof(string);
            var declared = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => typeof(PropertyEditor).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(PropertyEditorAttribute), false)
                    .Cast<PropertyEditorAttribute>().Any(a => a.IsDefaultEditor && a.PropertyType.IsAssignableFrom(type) && a.PropertyType != typeof(object)));
            if (declared != null) return declared;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(bool)) return typeof(BooleanPropertyEditor);
            if (type == typeof(int) || type == typeof(long) || type == typeof(short)) return typeof(IntegerPropertyEditor);
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float)) return typeof(DecimalPropertyEditor);
            if (type == typeof(DateTime)) return typeof(DatePropertyEditor);
            if (MemberValues.IsReference(type)) return typeof(LookupPropertyEditor);
            return typeof(StringPropertyEditor);
        }
    }

    /// <summary>A text box; the value is the text converted to the member's type.</summary>
    public class StringPropertyEditor : WinPropertyEditor
    {
        public StringPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            var edit = CreateEdit();
            edit.EditValueChanged += (s, e) => OnControlValueChanged();
            return edit;
        }

        protected virtual BaseEdit CreateEdit() => new TextEdit();
        protected override void ReadValueCore() => ((BaseEdit)Control).EditValue = Format(PropertyValue);
        protected virtual object Format(object value) => value;
        protected override object GetControlValueCore() => Parse(((BaseEdit)Control).EditValue);

        protected virtual object Parse(object text)
        {
            var type = Nullable.GetUnderlyingType(MemberInfo.MemberType) ?? MemberInfo.MemberType;
            if (string.IsNullOrEmpty(text as string)) return type == typeof(string) ? text : (MemberInfo.MemberType.IsValueType && type == MemberInfo.MemberType ? Activator.CreateInstance(type) : null);
            try { return Convert.ChangeType(text, type, CultureInfo.CurrentCulture); }
            catch (FormatException) { return PropertyValue; }
        }
    }

    /// <summary>A number shown with the editor's mask (a .NET format).</summary>
    public class DecimalPropertyEditor : StringPropertyEditor
    {
        public DecimalPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        public new TextEdit Control => (TextEdit)base.Control;

        protected override object Format(object value)
        {
            var mask = ((TextEdit)Control).Properties.Mask;
            return value is IFormattable f && mask.UseMaskAsDisplayFormat && !string.IsNullOrEmpty(mask.EditMask) ? f.ToString(mask.EditMask, CultureInfo.CurrentCulture) : value;
        }

        protected override object Parse(object text) =>
            decimal.TryParse(text as string, NumberStyles.Number, CultureInfo.CurrentCulture, out var number) ? base.Parse(number.ToString(CultureInfo.CurrentCulture)) : base.Parse(text);
    }

    public class IntegerPropertyEditor : DecimalPropertyEditor
    {
        public IntegerPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
    }

    /// <summary>
    /// A plain text box here, whereas XAF's date editor shows a date edit with a calendar
    /// drop-down.
    /// </summary>
    public class DatePropertyEditor : StringPropertyEditor
    {
        public DatePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        public new TextEdit Control => (TextEdit)base.Control;
    }

    /// <summary>A check box.</summary>
    public class BooleanPropertyEditor : StringPropertyEditor
    {
        public BooleanPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override BaseEdit CreateEdit() => new BooleanEdit();
        protected override object Parse(object value) => value is bool b ? b : (object)false;
    }

    /// <summary>A drop-down of the objects of the member's data source property, else of the referenced type's objects in the edited object's space.</summary>
    public class LookupPropertyEditor : WinPropertyEditor, IComplexViewItem
    {
        IObjectSpace objectSpace;

        public LookupPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        public new LookupEdit Control => (LookupEdit)base.Control;

        public void Setup(IObjectSpace objectSpace, XafApplication application) => this.objectSpace = objectSpace;

        protected override object CreateControlCore()
        {
            var edit = new LookupEdit();
            edit.EditValueChanged += (s, e) => OnControlValueChanged();
            return edit;
        }

        protected override void ReadValueCore()
        {
            Control.SetItems(Offered());
            Control.EditValue = PropertyValue;
        }

        IEnumerable Offered()
        {
            var source = MemberInfo.FindAttribute<DataSourcePropertyAttribute>();
            if (source != null && CurrentObject != null)
            {
                if (ReflectionHelper.GetMemberValue(CurrentObject, source.DataSourceProperty) is IEnumerable list) return list;
                if (source.Mode == DataSourcePropertyIsNullMode.SelectNothing) return new object[0];
            }
            // The member's DataSourceCriteria attribute is not applied here, unlike XAF's lookup
            // editor, which offers only the objects that fit it.
            return objectSpace.CreateCollection(MemberInfo.MemberType);
        }

        protected override object GetControlValueCore() => Control.EditValue;
    }
}

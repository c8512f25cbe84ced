// Stand-in for the framework: view items and editors that show an object's members.
using System;
using System.Collections;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Editors
{
    public enum ViewItemVisibility { Show, Hide, ShowEmptySpace }

    public abstract class ViewItem : IDisposable
    {
        object currentObject;

        protected ViewItem(Type objectType, string id) { ObjectType = objectType; Id = id; }

        public string Id { get; }
        public Type ObjectType { get; }
        public object Control { get; private set; }
        public View View { get; internal set; }
        public event EventHandler<EventArgs> ControlCreated;

        public object CurrentObject
        {
            get => currentObject;
            set { currentObject = value; OnCurrentObjectChanged(); }
        }

        protected virtual void OnCurrentObjectChanged() { }
        protected abstract object CreateControlCore();

        public void CreateControl()
        {
            if (Control != null) return;
            Control = CreateControlCore();
            OnControlCreated();
            ControlCreated?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnControlCreated() { }

        public virtual void BreakLinksToControl(bool unwireEventsOnly) { if (!unwireEventsOnly) Control = null; }
        public virtual void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }
    }

    public abstract class PropertyEditor : ViewItem
    {
        bool reading;

        protected PropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model?.Id)
        {
            Model = model;
            PropertyName = model?.PropertyName ?? model?.Id;
            MemberInfo = XafTypesInfo.Instance.FindTypeInfo(objectType)?.FindMember(PropertyName);
            AllowEdit.ResultValueChanged += (s, e) => OnAllowEditChanged();
        }

        public IModelMemberViewItem Model { get; }
        public string PropertyName { get; }
        public IMemberInfo MemberInfo { get; }
        public BoolList AllowEdit { get; } = new BoolList();
        public string Caption => Model?.Caption ?? PropertyName;
        public event EventHandler ControlValueChanged;

        public object PropertyValue
        {
            get => CurrentObject == null || MemberInfo == null ? null : MemberInfo.GetValue(CurrentObject);
            set { if (CurrentObject != null) MemberInfo?.SetValue(CurrentObject, value); }
        }

        public object ControlValue => GetControlValueCore();

        protected override void OnCurrentObjectChanged() => ReadValue();
        protected override void OnControlCreated() => ReadValue();

        public void ReadValue()
        {
            if (Control == null) return;
            reading = true;
            try { ReadValueCore(); } finally { reading = false; }
        }

        public void WriteValue() => PropertyValue = ControlValue;

        protected virtual void ReadValueCore() { }
        protected abstract object GetControlValueCore();
        protected virtual void OnAllowEditChanged() { }

        protected virtual void OnControlValueChanged()
        {
            if (reading) return;
            ControlValueChanged?.Invoke(this, EventArgs.Empty);
            WriteValue();
        }
    }

    public interface IComplexViewItem
    {
        void Setup(IObjectSpace objectSpace, XafApplication application);
    }

    public abstract class ListEditor : IDisposable
    {
        protected ListEditor(IModelListView model) { Model = model; }
        public IModelListView Model { get; }
        public object Control { get; protected set; }
        public IList List { get; set; }
        /// <summary>The list view that shows its objects through this editor.</summary>
        internal ListView View { get; set; }
        /// <summary>Raised when the user opens the selected object.</summary>
        public event EventHandler ProcessSelectedItem;
        protected void OnProcessSelectedItem() => ProcessSelectedItem?.Invoke(this, EventArgs.Empty);
        /// <summary>Creates the editor's control once (none by default, where the window shows its own grid).</summary>
        internal virtual object CreateControls() => null;
        /// <summary>Fills in an object that New made in this editor's list (nothing by default).</summary>
        internal virtual void OnNewObjectCreated(object obj) { }
        public virtual void Dispose() { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class PropertyEditorAttribute : Attribute
    {
        public PropertyEditorAttribute(Type propertyType, bool isDefaultEditor) { PropertyType = propertyType; IsDefaultEditor = isDefaultEditor; }
        public PropertyEditorAttribute(Type propertyType, string alias, bool isDefaultEditor) : this(propertyType, isDefaultEditor) { Alias = alias; }
        public Type PropertyType { get; }
        public string Alias { get; }
        public bool IsDefaultEditor { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ListEditorAttribute : Attribute
    {
        public ListEditorAttribute(Type listElementType, bool isDefault) { ListElementType = listElementType; IsDefault = isDefault; }
        public Type ListElementType { get; }
        public bool IsDefault { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public sealed class CriteriaOptionsAttribute : Attribute
    {
        public CriteriaOptionsAttribute(string objectTypeMemberName) { ObjectTypeMemberName = objectTypeMemberName; }
        public string ObjectTypeMemberName { get; }
    }

    public static class EditorAliases
    {
        public const string PopupCriteriaPropertyEditor = "PopupCriteriaPropertyEditor";
        public const string CriteriaPropertyEditor = "CriteriaPropertyEditor";
    }
}

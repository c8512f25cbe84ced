// Stand-in for the framework: a detail view's form, one editor per public member of the object; only what the program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>Labels and editors for the members of one object; edits are written back to the object.</summary>
    class ObjectEditorPanel : DevExpress.XtraLayout.LayoutControl
    {
        readonly List<(IMemberInfo member, Action read, Action write)> editors = new List<(IMemberInfo, Action, Action)>();
        readonly List<(IMemberInfo member, Control editor)> memberEditors = new List<(IMemberInfo, Control)>();
        readonly IObjectSpace objectSpace;
        readonly DetailView view;
        // An owned object's panel: the owner's view, and the owner's member path when its members are expanded into that view.
        readonly DetailView ownerView;
        readonly string expandedPath;
        bool reading;

        public ObjectEditorPanel(object obj, IObjectSpace objectSpace, bool allowEdit, DetailView view = null, DetailView ownerView = null, string expandedPath = null)
        {
            this.ownerView = ownerView;
            this.expandedPath = expandedPath;
            this.objectSpace = objectSpace;
            this.view = view;
            ColumnCount = 2;
            AutoScroll = true;
            Padding = new Padding(8);
            ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Each visible member gets one label and one editor in a two-column grid, with
            // collections last. XAF itself arranges a detail view's items by the Layout node of
            // the view's model, with groups and tabs, and this panel does not read that node.
            if (obj != null)
                foreach (var member in MemberValues.VisibleMembers(XafTypesInfo.Instance.FindTypeInfo(obj.GetType()), view?.Model).OrderBy(m => m.IsList))
                {
                    var editor = CreateModelEditor(view, member, allowEdit) ?? CreateListEditor(obj, member) ?? CreateOwnedEditor(member, allowEdit) ?? CreateEditor(member, allowEdit);
                    editor.Name = member.Name;
                    memberEditors.Add((member, editor));
                    editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                    RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    Controls.Add(new Label { Text = CaptionHelper.GetMemberCaption(obj.GetType(), member.Name) + ":", AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 3, 8, 3) });
                    Controls.Add(editor);
                }
            if (view?.Model != null)
                foreach (var model in ((IEnumerable<DevExpress.ExpressApp.Model.IModelNode>)view.Model).OfType<DevExpress.ExpressApp.Model.IModelControlDetailItem>().Where(m => view.FindItem(m.Id) == null).ToList())
                {
                    // A control item that the model declares hosts a panel, filled by the program.
                    var item = new DevExpress.ExpressApp.Layout.ControlDetailItem(model.Id, new DevExpress.XtraEditors.PanelControl());
                    item.CreateControl();
                    view.AddItem(item);
                    RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    Controls.Add((Control)item.Control);
                    SetColumnSpan((Control)item.Control, 2);
                }
            RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            RowCount = RowStyles.Count;
            Bind(obj);
            if (objectSpace != null)
            {
                EventHandler<ObjectChangedEventArgs> changed = (s, e) => { if (e.Object == EditedObject) ApplyAppearance(); };
                objectSpace.ObjectChanged += changed;
                Disposed += (s, e) => objectSpace.ObjectChanged -= changed;
            }
        }

        public object EditedObject { get; private set; }

        /// <summary>Shows the values of an object (of the same type).</summary>
        public void Bind(object obj)
        {
            EditedObject = obj;
            reading = true;
            try { foreach (var editor in editors) editor.read(); }
            finally { reading = false; }
            ApplyAppearance();
        }

        /// <summary>Enables each editor as the object's conditional appearance rules say.</summary>
        void ApplyAppearance()
        {
            // Only enablement is taken from the rules here, whereas XAF's Conditional Appearance
            // module can also hide items and change their colors and font style.
            foreach (var (member, editor) in memberEditors) editor.Enabled = ConditionalAppearance.AppearanceRules.IsEnabled(EditedObject, member.Name);
        }

        /// <summary>Writes what is typed into text boxes (their other edits are written at once).</summary>
        public void WriteValues() { foreach (var editor in editors) editor.write?.Invoke(); }

        object Value(IMemberInfo member) => MemberValues.Read(member, EditedObject);

        void SetValue(IMemberInfo member, object value)
        {
            if (!reading && EditedObject != null && !Equals(Value(member), value)) member.SetValue(EditedObject, value);
        }

        /// <summary>The control of the property editor that the model names for a member, or of the typed editor of an editable date,
        /// whole-number or enumeration member; the editor becomes an item of the view.</summary>
        Control CreateModelEditor(DetailView view, IMemberInfo member, bool allowEdit)
        {
            var modelClass = view?.Application?.Model.BOModel.GetClass(view.ObjectType);
            var model = modelClass?.OwnMembers[member.Name]?.PropertyEditorType != null ? modelClass.OwnMembers[member.Name] : modelClass?.AllMembers[member.Name];
            var type = Nullable.GetUnderlyingType(member.MemberType) ?? member.MemberType;
            var editorType = model?.PropertyEditorType ?? (view?.Application == null || !allowEdit || member.IsReadOnly ? null
                : type == typeof(DateTime) ? typeof(DatePropertyEditor) : type == typeof(int) ? typeof(IntegerPropertyEditor) : type.IsEnum ? typeof(EnumPropertyEditor) : null);
            if (editorType == null) return null;
            var editor = (DevExpress.ExpressApp.Editors.PropertyEditor)Activator.CreateInstance(editorType, view.ObjectType, ItemModel(view, member.Name));
            view.AddItem(editor);
            (editor as DevExpress.ExpressApp.Editors.IComplexViewItem)?.Setup(view.ObjectSpace, view.Application);
            editor.CreateControl();
            // An editor whose control is bound to the member writes as the control's validation would.
            editors.Add((member, editor.ReadValue, () => { foreach (Binding binding in ((Control)editor.Control).DataBindings) binding.WriteValue(); }));
            var control = (Control)editor.Control;
            if (model?.PropertyEditorType != null) control.Height = 400;
            return control;
        }

        /// <summary>The nested frame's control of a collection member's list view; the list follows the edited object (or, in an owned
        /// object expanded into its owner's view, the owner through the member path).</summary>
        Control CreateListEditor(object obj, IMemberInfo member)
        {
            var owner = view ?? ownerView;
            if (owner?.Application == null || !ListPropertyEditor.IsNestedList(member)) return null;
            bool path = expandedPath != null;
            var editor = new ListPropertyEditor(view != null || path ? owner.ObjectType : obj.GetType(), ItemModel(owner, path ? expandedPath + "." + member.Name : member.Name));
            if (view != null || path) owner.AddItem(editor);
            else editor.CurrentObject = obj;
            editor.Setup(owner.ObjectSpace, owner.Application);
            editor.CreateControl();
            editors.Add((member, () => { editor.CurrentObject = path ? owner.CurrentObject : EditedObject; editor.ListView.RefreshDataSource(); }, null));
            return (Control)editor.Control;
        }

        /// <summary>The editors of an owned ([Aggregated]) reference's own members, inline.</summary>
        Control CreateOwnedEditor(IMemberInfo member, bool allowEdit)
        {
            if (objectSpace == null || member.IsList || !member.IsAggregated || !MemberValues.IsReference(member.MemberType)) return null;
            var host = new Panel { Margin = new Padding(0) };
            var expand = member.FindAttribute<ExpandObjectMembersAttribute>()?.ExpandingMode;
            ObjectEditorPanel inner = null;
            editors.Add((member, () =>
            {
                var owned = Value(member);
                if (inner != null && inner.EditedObject?.GetType() == owned?.GetType()) { inner.Bind(owned); return; }
                inner?.Dispose();
                inner = new ObjectEditorPanel(owned, objectSpace, allowEdit, null, view ?? ownerView, view == null && expandedPath == null || expand == ExpandObjectMembers.Never ? null
                    : expandedPath == null ? member.Name : expandedPath + "." + member.Name) { Dock = DockStyle.Fill, Padding = new Padding(0) };
                host.Controls.Add(inner);
                host.Height = inner.memberEditors.Sum(m => Math.Max(m.editor.Height, 22) + m.editor.Margin.Vertical) + 8;
                host.MinimumSize = new Size(0, host.Height);
            }, () => inner?.WriteValues()));
            return host;
        }

        internal static DevExpress.ExpressApp.Model.IModelMemberViewItem ItemModel(DetailView view, string id) =>
            (DevExpress.ExpressApp.Model.IModelMemberViewItem)DevExpress.ExpressApp.Model.Core.ModelNode.Create(typeof(DevExpress.ExpressApp.Model.IModelMemberViewItem), id, null, (DevExpress.ExpressApp.Model.Core.ModelApplicationBase)view.Application.Model);

        /// <summary>The objects a lookup offers: its data source property's collection, or those that fit its data source criteria.</summary>
        IEnumerable<object> LookupValues(IMemberInfo member, Type type)
        {
            var dataSource = member.FindAttribute<DevExpress.Persistent.Base.DataSourcePropertyAttribute>();
            if (dataSource != null && EditedObject != null)
            {
                if (DevExpress.Persistent.Base.ReflectionHelper.GetMemberValue(EditedObject, dataSource.DataSourceProperty) is IEnumerable list) return list.Cast<object>().ToList();
                if (dataSource.Mode == DevExpress.Persistent.Base.DataSourcePropertyIsNullMode.SelectNothing) return new object[0];
            }
            var all = objectSpace.CreateCollection(type).Cast<object>();
            var criteria = member.FindAttribute<DevExpress.Persistent.Base.DataSourceCriteriaAttribute>();
            if (criteria == null || EditedObject == null) return all;
            var parameters = new List<object>();
            var text = System.Text.RegularExpressions.Regex.Replace(criteria.DataSourceCriteria, @"'@This\.([\w.]+)'", m =>
            {
                parameters.Add(DevExpress.Persistent.Base.ReflectionHelper.GetMemberValue(EditedObject, m.Groups[1].Value));
                return "?";
            });
            var evaluator = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(DevExpress.Data.Filtering.CriteriaOperator.Parse(text, parameters.ToArray()));
            return all.Where(evaluator.Fit).ToList();
        }

        Control CreateEditor(IMemberInfo member, bool allowEdit)
        {
            var type = Nullable.GetUnderlyingType(member.MemberType) ?? member.MemberType;
            bool nullable = !member.MemberType.IsValueType || type != member.MemberType;
            if (member.IsList || member.IsReadOnly || !allowEdit)
            {
                var label = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
                editors.Add((member, () => label.Text = member.IsList ? "(" + ((Value(member) as ICollection)?.Count ?? 0) + ")" : MemberValues.Format(Value(member)), null));
                return label;
            }
            if (type == typeof(bool))
            {
                var check = new CheckBox { AutoSize = true };
                check.CheckedChanged += (s, e) => SetValue(member, check.Checked);
                editors.Add((member, () => check.Checked = Value(member) as bool? ?? false, null));
                return check;
            }
            if (type.IsEnum || type == typeof(Type) || (MemberValues.IsReference(type) && objectSpace != null))
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                var choiceEditor = view?.Application != null ? new ChoiceEditor(view.ObjectType, ItemModel(view, member.Name), combo) : null;
                // A pick is written once, by mouse or keyboard (Mono commits only a mouse pick); moving through an open list picks on closing.
                EventHandler picked = (s, e) =>
                {
                    var value = (combo.SelectedItem as Choice)?.Value;
                    if (reading || combo.DroppedDown || EditedObject == null || Equals(Value(member), value)) return;
                    if (choiceEditor?.CurrentObject == EditedObject) choiceEditor.Picked(); else SetValue(member, value);
                };
                combo.SelectedIndexChanged += picked;
                combo.DropDownClosed += picked;
                void Fill()
                {
                    combo.Items.Clear();
                    if (nullable) combo.Items.Add(new Choice(null));
                    var values = type.IsEnum ? Enum.GetValues(type).Cast<object>()
                        : type == typeof(Type) ? XafTypesInfo.Instance.PersistentTypes.Select(t => t.Type).OrderBy(t => t.FullName).Cast<object>()
                        : LookupValues(member, type);
                    foreach (var offered in values) combo.Items.Add(new Choice(offered));
                    var value = Value(member);
                    var choice = combo.Items.Cast<Choice>().FirstOrDefault(c => Equals(c.Value, value));
                    if (choice == null && value != null) combo.Items.Add(choice = new Choice(value));
                    combo.SelectedItem = choice;
                }
                editors.Add((member, Fill, null));
                // A lookup offers what fits its data source when it is opened, after the edits that its criteria name.
                combo.DropDown += (s, e) => { reading = true; try { Fill(); } finally { reading = false; } };
                if (choiceEditor != null) view.AddItem(choiceEditor);
                return combo;
            }
            if (MemberValues.IsSimple(type))
            {
                var text = new TextBox { UseSystemPasswordChar = member.FindAttribute<PasswordPropertyTextAttribute>()?.Password == true };
                string shown = null;
                void Write()
                {
                    if (text.Text == shown) return;
                    if (MemberValues.TryParse(text.Text, member.MemberType, out var value)) { text.BackColor = SystemColors.Window; SetValue(member, value); shown = text.Text; }
                    else text.BackColor = Color.MistyRose;
                }
                // Under Mono a Tab validates outside the message handling whose exceptions the application shows.
                text.Validated += (s, e) =>
                {
                    try { Write(); }
                    catch (Exception error) when ((view ?? ownerView)?.Application is WinApplication application) { application.ShowError(error); }
                };
                editors.Add((member, () => { text.Text = shown = MemberValues.Format(Value(member)); text.BackColor = SystemColors.Window; }, Write));
                return text;
            }
            var other = new Label { AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            editors.Add((member, () => other.Text = MemberValues.Format(Value(member)), null));
            return other;
        }

        /// <summary>A drop-down of the form as the view's property editor of its member.</summary>
        class ChoiceEditor : DevExpress.ExpressApp.Editors.PropertyEditor
        {
            readonly ComboBox combo;

            public ChoiceEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model, ComboBox combo) : base(objectType, model)
            {
                this.combo = combo;
                CreateControl();
            }

            /// <summary>The user picked another value: raises ControlValueChanged and writes it.</summary>
            public void Picked() => OnControlValueChanged();

            protected override object CreateControlCore() => combo;
            protected override object GetControlValueCore() => (combo.SelectedItem as Choice)?.Value;
        }

        class Choice
        {
            public Choice(object value) { Value = value; }
            public object Value { get; }
            public override string ToString() => Value == null ? "" : MemberValues.Format(Value);
        }
    }

    /// <summary>Which members are shown, and their values as text.</summary>
    static class MemberValues
    {
        /// <summary>A detail view's (or a list view's) members: those the program does not hide from that kind of view, and those its model names.</summary>
        public static IEnumerable<IMemberInfo> VisibleMembers(ITypeInfo typeInfo, DevExpress.ExpressApp.Model.IModelObjectView view, bool list = false) => typeInfo.Members.Where(m => m.IsPublic && m.IsVisible
            && ((list ? m.FindAttribute<VisibleInListViewAttribute>()?.Value : m.FindAttribute<VisibleInDetailViewAttribute>()?.Value) != false
                || (list ? (view as DevExpress.ExpressApp.Model.IModelListView)?.Columns[m.Name] : view?.GetNode(m.Name)) != null));

        public static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(TimeSpan) || type == typeof(Guid);
        }

        /// <summary>A member's value; null where the object has none or its getter fails.</summary>
        public static object Read(IMemberInfo member, object obj)
        {
            try { return obj == null ? null : member.GetValue(obj); }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Only XPO persistent classes count as references here, so a member typed as another
        /// business class, such as a non-persistent one, gets a label instead of the lookup XAF
        /// gives it.
        /// </summary>
        public static bool IsReference(Type type) => typeof(DevExpress.Xpo.PersistentBase).IsAssignableFrom(type);

        public static string Format(object value) =>
            value == null ? "" : IsReference(value.GetType()) ? CaptionHelper.GetDisplayText(value) : Convert.ToString(value, CultureInfo.CurrentCulture);

        public static bool TryParse(string text, Type type, out object value)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            value = null;
            if (target == typeof(string)) { value = text; return true; }
            if (string.IsNullOrWhiteSpace(text)) { value = type.IsValueType && target == type ? Activator.CreateInstance(type) : null; return true; }
            try
            {
                value = target == typeof(TimeSpan) ? TimeSpan.Parse(text, CultureInfo.CurrentCulture)
                    : target == typeof(Guid) ? new Guid(text)
                    : target.IsEnum ? Enum.Parse(target, text, true)
                    : Convert.ChangeType(text, target, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException) { return false; }
        }
    }
}

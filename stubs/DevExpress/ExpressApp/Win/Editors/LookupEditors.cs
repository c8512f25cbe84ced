// Stand-in for the framework: the lookup and grid editor types the program names; only what the program calls.
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Win.Editors
{
    public interface ILookupListEditor
    {
        bool ProcessSelectedItemBySingleClick { get; set; }
    }

    public class GridListEditor : ListEditor, ILookupListEditor
    {
        Control grid;

        public GridListEditor(IModelListView model) : base(model) { }
        public bool ProcessSelectedItemBySingleClick { get; set; }
        protected virtual object CreateControlsCore() => grid;

        /// <summary>A list view's control: its grid, or what the grid editor its model names makes of it.</summary>
        internal static Control CreateControls(ListView view, Control grid)
        {
            var type = view.Model?.EditorType;
            if (type == null || !typeof(GridListEditor).IsAssignableFrom(type)) return grid;
            var editor = (GridListEditor)System.Activator.CreateInstance(type, view.Model);
            editor.grid = grid;
            view.Editor = editor;
            return (Control)(editor.Control = editor.CreateControlsCore());
        }
    }

    /// <summary>The drop-down of a lookup (a list view to pick from), or a popup hosting a control with buttons for its actions.</summary>
    public class PopupForm : Form
    {
        public PopupForm() { ButtonsContainer = new PopupButtonsContainer(this); }
        public ListView ListView { get; set; }
        public bool AutoShrink { get; set; }
        public PopupButtonsContainer ButtonsContainer { get; }

        public void AddControl(Control control, string caption)
        {
            Text = caption;
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            control.BringToFront();
        }
    }

    /// <summary>A button per registered action; an Accept or Cancel action closes the form with OK or Cancel.</summary>
    public class PopupButtonsContainer
    {
        readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
        internal PopupButtonsContainer(Form form) { form.Controls.Add(panel); }

        public void Register(DevExpress.ExpressApp.Actions.ActionBase action)
        {
            var button = new Button { Text = action.Caption, DialogResult = action.ActionMeaning == DevExpress.ExpressApp.Actions.ActionMeaning.Accept ? DialogResult.OK
                : action.ActionMeaning == DevExpress.ExpressApp.Actions.ActionMeaning.Cancel ? DialogResult.Cancel : DialogResult.None };
            panel.Controls.Add(button);
        }
    }

    /// <summary>Offers the members of the object space's types to a filter editor.</summary>
    public class FilterEditorControlHelper
    {
        public FilterEditorControlHelper(XafApplication application, IObjectSpace objectSpace) { }
        public void Attach(DevExpress.XtraFilterEditor.FilterEditorControl editor) { }
    }

    /// <summary>A drop-down of objects (the empty item for none); a pick by mouse or keyboard is its new value, which a handler of the changing event may refuse.</summary>
    public class LookupEdit : DevExpress.XtraEditors.BaseEdit
    {
        readonly ComboBox list = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        bool showing;

        public LookupEdit()
        {
            Controls.Add(list);
            list.SelectedIndexChanged += (s, e) =>
            {
                if (showing) return;
                base.EditValue = list.SelectedItem as DevExpress.Xpo.PersistentBase;
                ShowValue();
            };
        }

        public PopupForm PopupForm { get; } = new PopupForm();
        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(100, 22);

        public override object EditValue
        {
            get => base.EditValue;
            set { base.EditValue = value; ShowValue(); }
        }

        /// <summary>Offers the empty item and the given objects.</summary>
        public void SetItems(System.Collections.IEnumerable objects)
        {
            showing = true;
            list.Items.Clear();
            list.Items.Add("");
            foreach (var obj in objects) list.Items.Add(obj);
            showing = false;
            ShowValue();
        }

        void ShowValue()
        {
            showing = true;
            try { list.SelectedItem = EditValue != null && list.Items.Contains(EditValue) ? EditValue : (object)""; }
            finally { showing = false; }
        }
    }

}

// Stand-in for the framework: a text editor with buttons beside it, holding only what the program calls.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false };

        /// <summary>A button editor starts with one button; the drop-down editors built on it have their list instead.</summary>
        public ButtonEdit() : this(new RepositoryItemButtonEdit()) { Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis)); }

        protected ButtonEdit(RepositoryItemButtonEdit properties)
        {
            Properties = properties;
            Controls.Add(buttons);
            Properties.Buttons.Added += button =>
            {
                var view = new Button { Text = "...", Width = 24, Height = 20, Margin = Padding.Empty };
                view.Click += (s, e) => PerformClick(button);
                buttons.Controls.Add(view);
            };
        }

        public new RepositoryItemButtonEdit Properties { get; }
        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>Clicks one of the editor's buttons.</summary>
        public void PerformClick(EditorButton button) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
    }

    public class EditorButtonCollection : List<EditorButton>
    {
        internal event System.Action<EditorButton> Added;
        public new void Add(EditorButton button) { base.Add(button); Added?.Invoke(button); }
    }

    public class RepositoryItemButtonEdit : Repository.RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get; set; }
        public string NullText { get; set; }
    }
}

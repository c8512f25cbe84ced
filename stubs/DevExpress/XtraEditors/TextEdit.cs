// Stand-in for the framework: a text editor around an inner TextBox, holding only what the program calls.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : BaseEdit
    {
        readonly TextBox box = new TextBox { Dock = DockStyle.Fill };
        string shown = "";
        bool setting;

        public TextEdit()
        {
            Controls.Add(box);
            box.TextChanged += (s, e) => OnBoxTextChanged(e);
            box.KeyDown += (s, e) => OnKeyDown(e);
        }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        /// <summary>One line high from the start, so that a layout places it by that height.</summary>
        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(100, 20);

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public override object EditValue
        {
            get { return box.Text; }
            set
            {
                if (!OnEditValueChanging(box.Text, value)) return;
                setting = true;
                try { box.Text = Convert.ToString(value); }
                finally { setting = false; }
            }
        }

        /// <summary>Typed text is a new value too: a handler of the changing event may refuse it, which brings the last text back.</summary>
        void OnBoxTextChanged(EventArgs e)
        {
            if (box.Text == shown) return;
            if (!setting && !OnEditValueChanging(shown, box.Text)) { box.Text = shown; return; }
            OldEditValue = shown;
            shown = box.Text;
            OnTextChanged(e);
            OnEditValueChanged();
        }

        protected bool Multiline { set => box.Multiline = value; }
        public string SelectedText { get => box.SelectedText; set => box.SelectedText = value; }
        public int SelectionLength => box.SelectionLength;
        public bool CanUndo => box.CanUndo;
        public void Copy() => box.Copy();
        public void Cut() => box.Cut();
        public void Paste() => box.Paste();
        public void Undo() => box.Undo();
        public override void SelectAll() => box.SelectAll();

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            box.Focus();
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (Properties.AutoHeight) height = box.PreferredHeight;
            base.SetBoundsCore(x, y, width, height, specified);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Mask;

    public class RepositoryItemTextEdit : System.ComponentModel.ISupportInitialize
    {
        /// <summary>When cleared, the mouse wheel does not change the value.</summary>
        public bool AllowMouseWheel { get; set; } = true;
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>When set, the editor is as tall as one line of its text.</summary>
        public bool AutoHeight { get; set; } = true;
        public MaskProperties Mask { get; } = new MaskProperties();
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        /// <summary>A .NET numeric or date format, e.g. "N2".</summary>
        public string EditMask { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

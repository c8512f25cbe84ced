// Stand-in for the framework: a text editor around an inner TextBox, holding only what the program calls.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : BaseEdit
    {
        readonly TextBox box = new TextBox { Dock = DockStyle.Fill };

        public TextEdit()
        {
            Controls.Add(box);
            box.TextChanged += (s, e) => { OnTextChanged(e); OnEditValueChanged(); };
            box.KeyDown += (s, e) => OnKeyDown(e);
        }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public override object EditValue
        {
            get { return box.Text; }
            set { box.Text = Convert.ToString(value); }
        }

        public string SelectedText => box.SelectedText;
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
    public class RepositoryItemTextEdit
    {
        /// <summary>When set, the editor is as tall as one line of its text.</summary>
        public bool AutoHeight { get; set; } = true;
    }
}

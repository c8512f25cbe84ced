// Stand-in for the framework: a small modal form editing one object with OK and Cancel (logon, new password, an action's value); only what the program calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp.Win.Editors;

namespace DevExpress.ExpressApp.Win.Templates
{
    class ObjectEditForm : Form
    {
        readonly ObjectEditorPanel editor;

        public ObjectEditForm(string caption, object obj)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            editor = new ObjectEditorPanel(obj, null, true) { Dock = DockStyle.Fill };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
            var cancel = new Button { Text = "Cancel", Name = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", Name = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(editor);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(380, 50 + 30 * editor.RowStyles.Count);
        }

        /// <summary>Shows the form; true when the user pressed OK (the edits are then written to the object).</summary>
        public static bool Edit(string caption, object obj)
        {
            using (var form = new ObjectEditForm(caption, obj)) return form.ShowDialog() == DialogResult.OK;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK) editor.WriteValues();
            base.OnFormClosing(e);
        }
    }
}

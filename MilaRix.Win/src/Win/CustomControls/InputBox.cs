/*
 * Builds a fixed-size modal dialog in code with a prompt, a text box and OK and Cancel buttons,
 * shows it centred on its parent and returns the typed text. The prompt serves as both the window
 * title and the label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MilaRix.Win.CustomControls
{
    /// <summary>
    /// Asks the user for one line of text; Cancel gives an empty string.
    /// </summary>
    public static class InputBox
    {
        public static string Show(string prompt)
        {
            using (Form form = new Form())
            {
                Label label = new Label { Text = prompt, AutoSize = true, Location = new Point(9, 9) };
                TextBox text = new TextBox { Location = new Point(12, 32), Width = 300 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 62) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 62) };
                form.Text = prompt;
                form.ClientSize = new Size(324, 96);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = false;
                form.Controls.AddRange(new Control[] { label, text, ok, cancel });
                // Enter presses OK and Esc presses Cancel. Closing the window any other way also
                // gives an empty string, since only OK returns the text.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? text.Text : String.Empty;
            }
        }
    }
}

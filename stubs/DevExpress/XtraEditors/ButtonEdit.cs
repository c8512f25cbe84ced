// Stand-in for the framework: a text editor with a button beside it, holding only what the program calls.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit()
        {
            var button = new Button { Text = "...", Dock = DockStyle.Right, Width = 24 };
            button.Click += (s, e) => PerformClick();
            Controls.Add(button);
        }

        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>Clicks the editor's button.</summary>
        public void PerformClick() => ButtonClick?.Invoke(this, new ButtonPressedEventArgs());
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : System.EventArgs { }
}

using System.Windows.Forms;

namespace OmegaFramework.Module.Win.Controls
{
    /// <summary>
    /// Holds the rich-text box of the rich-text property editor.
    /// </summary>
    public class RichEditWrapperControl : UserControl
    {
        public RichEditWrapperControl()
        {
            RichEdit = new RichTextBox { Dock = DockStyle.Fill };
            Controls.Add(RichEdit);
            Height = 120;
        }

        public RichTextBox RichEdit { get; }
    }
}

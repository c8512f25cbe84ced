// Stand-in for the framework: a control's appearance; only what the program calls.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>A control's colours, used where its options say so.</summary>
    public class AppearanceObject
    {
        readonly Control control;
        Color backColor;

        public AppearanceObject(Control control) { this.control = control; Options = new AppearanceOptions(this); }
        public AppearanceOptions Options { get; }
        public Color BackColor { get => backColor; set { backColor = value; Apply(); } }
        internal void Apply() { if (Options.UseBackColor) control.BackColor = backColor; }
    }

    public class AppearanceOptions
    {
        readonly AppearanceObject owner;
        bool useBackColor;
        internal AppearanceOptions(AppearanceObject owner) { this.owner = owner; }
        public bool UseBackColor { get => useBackColor; set { useBackColor = value; owner.Apply(); } }
    }
}

// Stand-in for the framework: its panel, a plain Windows Forms panel.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public PanelControl() { Appearance = new DevExpress.Utils.AppearanceObject(this); }
        public DevExpress.Utils.AppearanceObject Appearance { get; }
    }
}

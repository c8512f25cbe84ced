// Stand-in for the framework: a form with a ribbon, whose ribbon is shown only as its status bar (a Windows Forms
// status strip at the bottom of the form); only what the program calls.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonForm : XtraForm
    {
        public RibbonForm() { Controls.Add(Ribbon.StatusBar); }
        public RibbonControl Ribbon { get; } = new RibbonControl();
    }

    public class RibbonControl
    {
        /// <summary>The items the ribbon knows; a link on a bar shows one of them.</summary>
        public List<BarItem> Items { get; } = new List<BarItem>();
        public RibbonStatusBar StatusBar { get; } = new RibbonStatusBar();
    }

    public class RibbonStatusBar : StatusStrip
    {
        public RibbonStatusBar() { ItemLinks = new BarItemLinkCollection(this); }
        public BarItemLinkCollection ItemLinks { get; }
    }
}

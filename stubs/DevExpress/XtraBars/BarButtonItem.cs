// Stand-in for the framework: a bar button, shown as a tool strip button; only what the program calls.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : System.EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarButtonItem : BarItem
    {
        bool enabled = true;

        public event ItemClickEventHandler ItemClick;
        public bool Enabled { get => enabled; set { enabled = value; Refresh(); } }

        public void PerformClick() { if (Enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this)); }

        internal override ToolStripItem CreateView()
        {
            var button = new ToolStripButton();
            button.Click += (s, e) => PerformClick();
            return Aligned(button);
        }

        internal override void Show(BarItemLink link) { link.View.Text = link.Caption; link.View.Enabled = Enabled; }
    }
}

// Stand-in for the framework: its menu items and popup menu; only what the program calls.
using System.Collections.Generic;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class DXPopupMenu : DXMenuItem
    {
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
    }
}

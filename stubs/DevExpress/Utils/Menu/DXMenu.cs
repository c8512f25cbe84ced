// Stand-in for the framework: its menu items and popup menu; only what the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { Click += click; }

        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public Image Image { get; set; }
        public event EventHandler Click;

        /// <summary>What choosing the item does.</summary>
        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
    }

    public class DXPopupMenu : DXSubMenuItem { }
}

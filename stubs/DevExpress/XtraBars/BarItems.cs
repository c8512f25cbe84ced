// Stand-in for the framework: bar items and their links, each link shown as one item of a Windows Forms tool strip
// (the main form's status bar); only what the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment { Default, Right }

    public abstract class BarItem
    {
        string caption;
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();

        public string Name { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public string Caption { get => caption; set { caption = value; Refresh(); } }

        internal abstract ToolStripItem CreateView();
        internal abstract void Show(BarItemLink link);
        protected void Refresh() { foreach (var link in Links.ToArray()) ShowOnOwnerThread(link); }

        /// <summary>Shows a link's change on the thread of its bar, wherever it was set (a background worker's status, say).</summary>
        internal void ShowOnOwnerThread(BarItemLink link)
        {
            var bar = link.View.Owner;
            if (bar != null && bar.InvokeRequired) bar.BeginInvoke((Action)(() => Show(link)));
            else Show(link);
        }

        protected ToolStripItem Aligned(ToolStripItem view)
        {
            view.Name = Name;
            view.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            return view;
        }
    }

    /// <summary>A caption.</summary>
    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }

        internal override ToolStripItem CreateView() => Aligned(new ToolStripStatusLabel
        {
            TextAlign = TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : TextAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft
        });

        internal override void Show(BarItemLink link) => link.View.Text = link.Caption;
    }

    /// <summary>A caption and an editor showing EditValue (a progress bar for RepositoryItemProgressBar).</summary>
    public class BarEditItem : BarItem
    {
        object editValue;

        public HorzAlignment CaptionAlignment { get; set; }
        public RepositoryItem Edit { get; set; }
        public object EditValue { get => editValue; set { editValue = value; Refresh(); } }

        internal override ToolStripItem CreateView() => Aligned(new EditHost(Edit is RepositoryItemProgressBar));
        internal override void Show(BarItemLink link) => ((EditHost)link.View).Show(link.Caption, EditValue);

        sealed class EditHost : ToolStripControlHost
        {
            readonly Label label = new Label { AutoSize = true, Dock = DockStyle.Left, TextAlign = ContentAlignment.MiddleLeft };
            readonly ProgressBar bar;

            public EditHost(bool progress) : base(new Panel())
            {
                AutoSize = false;
                Size = new Size(250, 18);
                if (progress) Control.Controls.Add(bar = new ProgressBar { Dock = DockStyle.Fill });
                Control.Controls.Add(label);
            }

            public void Show(string caption, object value)
            {
                label.Text = caption;
                if (bar != null) bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, Convert.ToInt32(value ?? 0)));
            }
        }
    }

    /// <summary>One appearance of an item on a bar; its caption is the item's unless set on the link.</summary>
    public class BarItemLink
    {
        string caption;

        internal BarItemLink(BarItem item)
        {
            Item = item;
            View = item.CreateView();
            item.Links.Add(this);
            item.Show(this);
        }

        public BarItem Item { get; }
        public string Caption { get => caption ?? Item.Caption; set { caption = value; Item.ShowOnOwnerThread(this); } }
        internal ToolStripItem View { get; }
    }

    /// <summary>The links of a bar, kept in step with the items of the tool strip that shows them.</summary>
    public class BarItemLinkCollection
    {
        readonly ToolStrip strip;
        readonly List<BarItemLink> links = new List<BarItemLink>();

        internal BarItemLinkCollection(ToolStrip strip) { this.strip = strip; }

        public BarItemLink Insert(int index, BarItem item)
        {
            var link = new BarItemLink(item);
            links.Insert(index, link);
            strip.Items.Insert(index, link.View);
            return link;
        }

        public void Remove(BarItemLink link)
        {
            if (!links.Remove(link)) return;
            strip.Items.Remove(link.View);
            link.Item.Links.Remove(link);
            link.View.Dispose();
        }
    }
}

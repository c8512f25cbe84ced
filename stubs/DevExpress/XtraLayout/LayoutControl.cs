// Stand-in for the framework: its layout control, a plain Windows Forms table layout of captioned
// items (one per row, a group indenting its items); only what the program calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DevExpress.XtraLayout
{
    public enum TextAlignMode { AlignInLayoutControl, AlignInGroups, CustomSize, AutoSize }

    public class LayoutControl : TableLayoutPanel, System.ComponentModel.ISupportInitialize
    {
        LayoutControlGroup root;

        public LayoutControl()
        {
            ColumnCount = 2;
            Root = new LayoutControlGroup();
        }

        /// <summary>Whether the user may rearrange the layout.</summary>
        public bool AllowCustomization { get; set; } = true;
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        public OptionsView OptionsView { get; } = new OptionsView();
        public FocusHelper FocusHelper => new FocusHelper(this);
        public event EventHandler HideCustomization;

        public LayoutControlGroup Root
        {
            get => root;
            set { root = value; root.Owner = this; }
        }

        /// <summary>Every item and group, the root included.</summary>
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();

        /// <summary>Adds a row: the caption, then the control.</summary>
        public LayoutControlItem AddItem(string text, Control control)
        {
            var item = Root.AddItem();
            item.Text = text;
            item.Control = control;
            return item;
        }

        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() => SuspendLayout();
        public void EndUpdate() => ResumeLayout(true);
        public void LayoutChanged() => PerformLayout();

        public void Clear()
        {
            Controls.Clear();
            RowStyles.Clear();
            Items.Clear();
        }

        /// <summary>Adds an item's caption and control as a new row.</summary>
        internal void AddRow(LayoutControlItem item)
        {
            if (ColumnStyles.Count == 0)
            {
                ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            }
            RowStyles.Add(new RowStyle(SizeType.AutoSize));
            Controls.Add(item.Label, 0, RowStyles.Count - 1);
            Controls.Add(item.Control, 1, RowStyles.Count - 1);
            RowCount = RowStyles.Count;
            item.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>Wide enough for the widest caption beside the widest control, tall enough for every shown row.</summary>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            int captions = 0, controls = 0, height = Padding.Vertical;
            foreach (var item in Items.OfType<LayoutControlItem>().Where(i => i.Control != null && i.Visibility != Utils.LayoutVisibility.Never))
            {
                captions = Math.Max(captions, item.Label.PreferredWidth + item.Label.Margin.Horizontal);
                controls = Math.Max(controls, item.Control.Width + item.Control.Margin.Horizontal);
                height += Math.Max(item.Label.PreferredHeight + item.Label.Margin.Vertical, item.Control.Height + item.Control.Margin.Vertical);
            }
            return new System.Drawing.Size(captions + controls + Padding.Horizontal, height);
        }

        /// <summary>The layout as XML: each named item with its visibility.</summary>
        public void SaveLayoutToStream(Stream stream) =>
            new XElement("Layout", Items.OfType<LayoutControlItem>().Select(i => new XElement("Item", new XAttribute("Name", i.Name ?? ""), new XAttribute("Visibility", i.Visibility))))
                .Save(stream);

        public void RestoreLayoutFromStream(Stream stream)
        {
            foreach (var e in XElement.Load(stream).Elements("Item"))
            {
                var item = Items.OfType<LayoutControlItem>().FirstOrDefault(i => i.Name == (string)e.Attribute("Name"));
                if (item != null) item.Visibility = (Utils.LayoutVisibility)Enum.Parse(typeof(Utils.LayoutVisibility), (string)e.Attribute("Visibility"));
            }
        }

        /// <summary>Ends a customization of the layout by the user.</summary>
        public void HideCustomizationForm() => HideCustomization?.Invoke(this, EventArgs.Empty);
    }

    public class OptionsCustomizationForm
    {
        public bool ShowLoadButton { get; set; } = true;
        public bool ShowSaveButton { get; set; } = true;
    }

    public class OptionsItemText
    {
        public bool AlignControlsWithHiddenText { get; set; }
        public TextAlignMode TextAlignMode { get; set; }
    }

    public class OptionsView
    {
        public bool AllowItemSkinning { get; set; }
        public bool EnableIndentsInGroupsWithoutBorders { get; set; }
        public bool EnableTransparentBackColor { get; set; }
    }

    public class FocusHelper
    {
        readonly LayoutControl control;
        internal FocusHelper(LayoutControl control) { this.control = control; }
        public void FocusFirst() => control.Controls.Cast<Control>().FirstOrDefault(c => c.CanFocus && !(c is Label))?.Focus();
    }

    public abstract class BaseLayoutItem : System.ComponentModel.ISupportInitialize
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public virtual bool TextVisible { get; set; } = true;
        public object Tag { get; set; }
        public System.Drawing.Point Location { get; set; }
        public System.Drawing.Size Size { get; set; }
        internal LayoutControl Owner { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        internal int Indent;
        public bool GroupBordersVisible { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public Utils.LayoutType DefaultLayoutType { get; set; }

        /// <summary>
        /// Only the left side is kept, as the group's indent, so a padding's right, top and bottom
        /// values are dropped in this stub, unlike the real group, which keeps all four sides.
        /// </summary>
        public Utils.Padding Padding
        {
            get => new Utils.Padding(Indent, 0, 0, 0);
            set => Indent = value.Left;
        }

        public LayoutControlItem AddItem()
        {
            var item = new LayoutControlItem { Owner = Owner, Group = this };
            Owner.Items.Add(item);
            return item;
        }

        /// <summary>
        /// The new group is registered with the layout control but is never placed inside this
        /// group, so nothing nests under it in this stub, unlike the real AddGroup, which adds a
        /// child group to this group.
        /// </summary>
        public LayoutControlGroup AddGroup()
        {
            var group = new LayoutControlGroup { Owner = Owner };
            Owner.Items.Add(group);
            return group;
        }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;
        Utils.LayoutVisibility visibility;
        internal LayoutControlGroup Group;
        internal readonly Label Label = new Label { AutoSize = true, Anchor = AnchorStyles.Top | AnchorStyles.Left };

        public bool AllowHtmlStringInCaption { get; set; }

        public override bool TextVisible
        {
            get => base.TextVisible;
            set { base.TextVisible = value; Label.Text = value ? Text : ""; }
        }
        public System.Drawing.Size TextSize { get; set; }
        public DevExpress.Utils.Locations TextLocation { get; set; }

        /// <summary>Setting the control puts it (with the item's caption) into the layout.</summary>
        public Control Control
        {
            get => control;
            set
            {
                control = value;
                // The caption is copied only here and when TextVisible changes, so setting Text
                // after Control leaves the old caption shown, unlike the real item, whose caption
                // follows Text.
                Label.Text = TextVisible ? Text : "";
                Label.Margin = new Padding(3 + (Group?.Indent ?? 0), 6, 8, 3);
                Owner.AddRow(this);
            }
        }

        public Utils.LayoutVisibility Visibility
        {
            get => visibility;
            set
            {
                visibility = value;
                // Only Never hides the row, so OnlyInCustomization items stay shown at runtime in
                // this stub, unlike the real layout control, which hides them outside
                // customization.
                if (control != null) control.Visible = Label.Visible = value != Utils.LayoutVisibility.Never;
            }
        }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutType { Horizontal, Vertical }
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; }
        public int Right { get; }
        public int Top { get; }
        public int Bottom { get; }
    }
}

// Stand-in for the framework: its check list, a Windows Forms checked list box over items that hold their own check state.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class CheckedListBoxControl : UserControl
    {
        readonly CheckedListBox box = new CheckedListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        bool showing;

        public CheckedListBoxControl()
        {
            Controls.Add(box);
            Items.ListChanged += (s, e) => ShowItems();
            Items.ItemStateChanged += (s, e) => ShowState((CheckedListBoxItem)s);
            box.ItemCheck += (s, e) => { if (!showing) SetState(Items.IndexOf((CheckedListBoxItem)box.Items[e.Index]), e.NewValue); };
        }

        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public IEnumerable<CheckedListBoxItem> CheckedItems => Items.Where(i => i.CheckState == CheckState.Checked).ToList();
        public bool CheckOnClick { get => box.CheckOnClick; set => box.CheckOnClick = value; }
        public SortOrder SortOrder { get; set; }
        /// <summary>Raised after an item's check state was changed by the user or by CheckAll/UnCheckAll.</summary>
        public event Controls.ItemCheckEventHandler ItemCheck;

        public void CheckAll() { for (int i = 0; i < Items.Count; i++) SetState(i, CheckState.Checked); }
        public void UnCheckAll() { for (int i = 0; i < Items.Count; i++) SetState(i, CheckState.Unchecked); }

        void SetState(int index, CheckState state)
        {
            if (Items[index].CheckState == state) return;
            Items[index].CheckState = state;
            ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(index, state));
        }

        void ShowState(CheckedListBoxItem item)
        {
            int index = box.Items.IndexOf(item);
            if (showing || index < 0) return;
            showing = true;
            box.SetItemCheckState(index, item.CheckState);
            showing = false;
        }

        void ShowItems()
        {
            showing = true;
            box.Items.Clear();
            var items = SortOrder == SortOrder.None ? Items.ToList() : Items.OrderBy(i => i.ToString()).ToList();
            foreach (var item in items) box.Items.Add(item, item.CheckState);
            // Mono paints a re-filled list's boxes wrongly until it is invalidated.
            box.Invalidate();
            showing = false;
        }
    }
}

// Stand-in for the framework: the items of its check list and the check event; only what the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItem
    {
        CheckState checkState;
        internal CheckedListBoxItemCollection Owner;

        public CheckedListBoxItem(object value, CheckState checkState) { Value = value; this.checkState = checkState; }

        public object Value { get; }

        public CheckState CheckState
        {
            get => checkState;
            set { if (checkState == value) return; checkState = value; Owner?.OnItemStateChanged(this); }
        }

        public override string ToString() => Convert.ToString(Value);
    }

    public class CheckedListBoxItemCollection : BindingList<CheckedListBoxItem>
    {
        internal event EventHandler ItemStateChanged;
        internal void OnItemStateChanged(CheckedListBoxItem item) => ItemStateChanged?.Invoke(item, EventArgs.Empty);

        protected override void InsertItem(int index, CheckedListBoxItem item) { item.Owner = this; base.InsertItem(index, item); }

        /// <summary>Replaces the items, telling the listeners once.</summary>
        internal void Load(IEnumerable<CheckedListBoxItem> items)
        {
            RaiseListChangedEvents = false;
            Clear();
            foreach (var item in items) Add(item);
            RaiseListChangedEvents = true;
            ResetBindings();
        }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
        public int Index { get; }
        public CheckState State { get; }
    }
}

// Stand-in for the framework: a keyed list of booleans combined with And (default) or Or.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.ExpressApp.Utils
{
    public enum BoolListOperatorType { And, Or }

    public class BoolValueChangedEventArgs : EventArgs
    {
        public BoolValueChangedEventArgs(bool oldValue, bool newValue) { OldValue = oldValue; NewValue = newValue; }
        public bool OldValue { get; }
        public bool NewValue { get; }
    }

    public class BoolList
    {
        readonly Dictionary<string, bool> items = new Dictionary<string, bool>();
        readonly bool emptyValue;
        readonly BoolListOperatorType operatorType;

        public BoolList() : this(true, BoolListOperatorType.And) { }
        public BoolList(bool emptyValue, BoolListOperatorType operatorType) { this.emptyValue = emptyValue; this.operatorType = operatorType; }

        public event EventHandler<EventArgs> Changed;
        public event EventHandler<BoolValueChangedEventArgs> ResultValueChanged;

        public bool ResultValue =>
            items.Count == 0 ? emptyValue : operatorType == BoolListOperatorType.And ? items.Values.All(v => v) : items.Values.Any(v => v);

        public bool this[string key]
        {
            get => items.TryGetValue(key, out var v) ? v : emptyValue;
            set
            {
                bool old = ResultValue;
                items[key] = value;
                OnChanged(old);
            }
        }

        public bool Contains(string key) => items.ContainsKey(key);
        public IEnumerable<string> GetKeys() => items.Keys.ToList();
        public void SetItemValue(string key, bool value) => this[key] = value;
        public void RemoveItem(string key) { bool old = ResultValue; if (items.Remove(key)) OnChanged(old); }
        public void Clear() { bool old = ResultValue; items.Clear(); OnChanged(old); }

        void OnChanged(bool old)
        {
            Changed?.Invoke(this, EventArgs.Empty);
            if (old != ResultValue) ResultValueChanged?.Invoke(this, new BoolValueChangedEventArgs(old, ResultValue));
        }

        public static implicit operator bool(BoolList list) => list.ResultValue;
        public override string ToString() => ResultValue.ToString();
    }
}

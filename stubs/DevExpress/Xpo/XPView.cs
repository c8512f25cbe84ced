// Stand-in for the framework: a view of computed properties over persistent objects, grouped by
// its group properties (the other properties then aggregate each group); a list of its rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;

namespace DevExpress.Xpo
{
    public class ViewRecord
    {
        readonly Dictionary<string, object> values;
        internal ViewRecord(Dictionary<string, object> values) { this.values = values; }
        public object this[string name] => values[name];
    }

    public class XPView : IList, ITypedList, IDisposable
    {
        readonly List<KeyValuePair<string, CriteriaOperator>> properties = new List<KeyValuePair<string, CriteriaOperator>>();
        readonly HashSet<string> groups = new HashSet<string>();
        CriteriaOperator criteria;
        List<ViewRecord> rows;

        public XPView(Session session, Type objectType) { Session = session; ObjectType = objectType; }

        public Session Session { get; }
        public Type ObjectType { get; }
        public CriteriaOperator Criteria { get => criteria; set { criteria = value; rows = null; } }

        public void AddProperty(string name, string property) => AddProperty(name, property, false);

        public void AddProperty(string name, string property, bool group)
        {
            properties.Add(new KeyValuePair<string, CriteriaOperator>(name, CriteriaOperator.Parse(property)));
            if (group) groups.Add(name);
            rows = null;
        }

        /// <summary>One row per object, or per group; a view of aggregates only has exactly one row.</summary>
        List<ViewRecord> Rows
        {
            get
            {
                if (rows != null) return rows;
                // A view reads the store, so objects not yet committed are not in it.
                var objects = Session.GetObjects(ObjectType, Criteria, false).Where(o => !Session.IsNewObject(o)).Cast<object>().ToList();
                object Value(KeyValuePair<string, CriteriaOperator> p, IEnumerable<object> set) => new ExpressionEvaluator(p.Value).Evaluate(set.ToList());
                if (groups.Count > 0)
                    rows = objects.GroupBy(o => string.Join("\u0001", properties.Where(p => groups.Contains(p.Key)).Select(p => new ExpressionEvaluator(p.Value).Evaluate(o))))
                        .Select(g => new ViewRecord(properties.ToDictionary(p => p.Key, p => Value(p, g)))).ToList();
                else if (properties.Count > 0 && properties.All(p => p.Value is AggregateOperand))
                    rows = new List<ViewRecord> { new ViewRecord(properties.ToDictionary(p => p.Key, p => Value(p, objects))) };
                else
                    rows = objects.Select(o => new ViewRecord(properties.ToDictionary(p => p.Key, p => Value(p, new[] { o })))).ToList();
                return rows;
            }
        }

        public int Count => Rows.Count;
        public ViewRecord this[int index] => Rows[index];
        object IList.this[int index] { get => Rows[index]; set => throw new NotSupportedException(); }
        public IEnumerator GetEnumerator() => Rows.GetEnumerator();
        int IList.Add(object value) => throw new NotSupportedException();
        void IList.Clear() => throw new NotSupportedException();
        bool IList.Contains(object value) => Rows.Contains(value);
        int IList.IndexOf(object value) => Rows.IndexOf(value as ViewRecord);
        void IList.Insert(int index, object value) => throw new NotSupportedException();
        void IList.Remove(object value) => throw new NotSupportedException();
        void IList.RemoveAt(int index) => throw new NotSupportedException();
        bool IList.IsReadOnly => true;
        bool IList.IsFixedSize => true;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)Rows).CopyTo(array, index);
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors) => ObjectType.Name;
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors) =>
            new PropertyDescriptorCollection(properties.Select(p => (PropertyDescriptor)new ColumnDescriptor(p.Key)).ToArray());

        public void Dispose() => rows = null;

        class ColumnDescriptor : PropertyDescriptor
        {
            public ColumnDescriptor(string name) : base(name, null) { }
            public override Type ComponentType => typeof(ViewRecord);
            public override Type PropertyType => typeof(object);
            public override bool IsReadOnly => true;
            public override object GetValue(object component) => ((ViewRecord)component)[Name];
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}

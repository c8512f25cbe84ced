// Stand-in for the framework: persistent collections (store queries, association collections kept
// in step with their references, filtered copies) with sorting and change events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public enum XPCollectionChangedType { BeforeAdd, AfterAdd, BeforeRemove, AfterRemove }

    public class XPCollectionChangedEventArgs : EventArgs
    {
        public XPCollectionChangedEventArgs(XPCollectionChangedType type, object changedObject)
        {
            CollectionChangedType = type; ChangedObject = changedObject;
        }
        public XPCollectionChangedType CollectionChangedType { get; }
        public object ChangedObject { get; }
    }

    public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);

    public class SortProperty
    {
        public SortProperty() { }
        public SortProperty(string propertyName, SortingDirection direction) { PropertyName = propertyName; Direction = direction; }
        public SortProperty(CriteriaOperator property, SortingDirection direction) : this(property.ToString(), direction) { }
        public string PropertyName { get; set; }
        public SortingDirection Direction { get; set; }
    }

    public class SortingCollection : List<SortProperty>
    {
        public SortingCollection() { }
        public SortingCollection(params SortProperty[] items) : base(items) { }
        internal event EventHandler Changed;
        /// <summary>
        /// Only Add tells the owning collection to reload in this stub; Remove, Clear, Insert and
        /// index sets go straight to List, unlike DevExpress, where any change to the sorting
        /// re-sorts the collection.
        /// </summary>
        public new void Add(SortProperty item) { base.Add(item); Changed?.Invoke(this, EventArgs.Empty); }
    }

    public abstract class XPBaseCollection : IList, IDisposable
    {
        List<object> items;
        CriteriaOperator criteria;
        int top;

        protected XPBaseCollection(Session session, Type objectType)
        {
            Session = session;
            ObjectType = objectType;
            Sorting = new SortingCollection();
            Sorting.Changed += (s, e) => Invalidate();
        }

        Session session;
        public Session Session { get => session; set { session = value; Invalidate(); } }
        public Type ObjectType { get; }
        public XPClassInfo ObjectClassInfo => XPClassInfo.Get(ObjectType);
        public bool LoadingEnabled { get; set; } = true;
        public bool IsLoaded => items != null;
        public SortingCollection Sorting { get; set; }
        public int TopReturnedObjects { get => top; set { top = value; Invalidate(); } }
        public bool SelectDeleted { get; set; }
        public event XPCollectionChangedEventHandler CollectionChanged;

        public CriteriaOperator Criteria { get => criteria; set { criteria = value; Invalidate(); } }
        public string CriteriaString { get => criteria?.ToString(); set => Criteria = CriteriaOperator.Parse(value); }
        public CriteriaOperator Filter { get => Criteria; set => Criteria = value; }

        /// <summary>The elements before criteria, sorting and top are applied.</summary>
        protected abstract IEnumerable<object> LoadSource();

        /// <summary>Raised when the collection is to be loaded again.</summary>
        internal event EventHandler Invalidated;
        protected void Invalidate() { items = null; Invalidated?.Invoke(this, EventArgs.Empty); }

        /// <summary>What was added to a collection that does not load; its criteria, sorting and top apply to these.</summary>
        readonly List<object> added = new List<object>();

        protected List<object> Items
        {
            get
            {
                if (items == null)
                {
                    var source = LoadingEnabled ? LoadSource() : added.ToList();
                    if (!ReferenceEquals(criteria, null))
                    {
                        var evaluator = new ExpressionEvaluator(criteria);
                        source = source.Where(evaluator.Fit);
                    }
                    items = Sort(source.ToList(), Sorting, top).Cast<object>().ToList();
                }
                return items;
            }
        }

        internal static IList Sort(IEnumerable objects, IList<SortProperty> sorting, int top)
        {
            IEnumerable<object> list = objects.Cast<object>();
            if (sorting != null && sorting.Count > 0)
            {
                IOrderedEnumerable<object> ordered = null;
                foreach (var sort in sorting)
                {
                    var evaluator = new ExpressionEvaluator(CriteriaOperator.Parse(sort.PropertyName));
                    Func<object, object> key = o => evaluator.Evaluate(o);
                    var comparer = Comparer<object>.Create(CompareValues);
                    ordered = ordered == null
                        ? (sort.Direction == SortingDirection.Descending ? list.OrderByDescending(key, comparer) : list.OrderBy(key, comparer))
                        : (sort.Direction == SortingDirection.Descending ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer));
                }
                list = ordered;
            }
            if (top > 0) list = list.Take(top);
            return list.ToList();
        }

        static int CompareValues(object a, object b)
        {
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            if (a is IComparable c && a.GetType() == b.GetType()) return c.CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.Ordinal);
        }

        public void Reload() => Invalidate();
        public void Load() { var _ = Items; }

        /// <summary>
        /// Only AfterAdd and AfterRemove are ever raised in this stub, unlike DevExpress, which
        /// also raises BeforeAdd and BeforeRemove through CollectionChanged.
        /// </summary>
        protected void RaiseChanged(XPCollectionChangedType type, object obj) => CollectionChanged?.Invoke(this, new XPCollectionChangedEventArgs(type, obj));

        public virtual int BaseAdd(object newObject)
        {
            if (!Items.Contains(newObject))
            {
                Items.Add(newObject);
                if (!LoadingEnabled) added.Add(newObject);
                RaiseChanged(XPCollectionChangedType.AfterAdd, newObject);
            }
            return Items.IndexOf(newObject);
        }

        public virtual bool BaseRemove(object theObject)
        {
            if (!Items.Remove(theObject)) return false;
            added.Remove(theObject);
            RaiseChanged(XPCollectionChangedType.AfterRemove, theObject);
            return true;
        }

        public void BaseAddRange(ICollection objects) { foreach (var o in objects) BaseAdd(o); }

        internal void InternalAdd(object obj)
        {
            if (items == null) return;
            if (!items.Contains(obj)) { items.Add(obj); RaiseChanged(XPCollectionChangedType.AfterAdd, obj); }
        }

        internal void InternalRemove(object obj)
        {
            if (items != null && items.Remove(obj)) RaiseChanged(XPCollectionChangedType.AfterRemove, obj);
        }

        internal void InternalSetKeys(List<Guid> keys)
        {
            var wanted = keys.Select(k => Session.GetObjectByKey(ObjectType, k)).Where(o => o != null).ToList();
            foreach (var o in Items.ToList()) if (!wanted.Contains(o)) BaseRemove(o);
            foreach (var o in wanted) BaseAdd(o);
        }

        public int Count => Items.Count;
        public object this[int index] { get => Items[index]; set => throw new NotSupportedException(); }
        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
        public int IndexOf(object value) => Items.IndexOf(value);
        public bool Contains(object value) => Items.Contains(value);
        int IList.Add(object value) => BaseAdd(value);
        void IList.Remove(object value) => BaseRemove(value);
        void IList.Clear() { foreach (var o in Items.ToList()) BaseRemove(o); }
        void IList.Insert(int index, object value) => BaseAdd(value);
        void IList.RemoveAt(int index) => BaseRemove(Items[index]);
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)Items).CopyTo(array, index);
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;
        public virtual void Dispose() { }
    }

    /// <summary>A collection of persistent objects: a store query, an association of an owner, or a filtered copy.</summary>
    public class XPCollection : XPBaseCollection
    {
        readonly PersistentBase owner;
        readonly XPMemberInfo member;
        readonly IEnumerable original;

        public XPCollection(Session session, Type objectType) : base(session, objectType) { }
        public XPCollection(Session session, Type objectType, CriteriaOperator criteria, params SortProperty[] sortProperties) : base(session, objectType)
        {
            Criteria = criteria;
            foreach (var sort in sortProperties) Sorting.Add(sort);
        }
        public XPCollection(Session session, Type objectType, bool loadingEnabled) : base(session, objectType) { LoadingEnabled = loadingEnabled; }

        internal XPCollection(Session session, Type objectType, PersistentBase owner, XPMemberInfo member) : base(session, objectType)
        {
            this.owner = owner; this.member = member;
        }

        internal XPCollection(Session session, Type objectType, IEnumerable original, CriteriaOperator criteria) : base(session, objectType)
        {
            this.original = original;
            Criteria = criteria;
        }

        internal static XPCollection CreateAssociationCollection(Session session, PersistentBase owner, XPMemberInfo member)
        {
            var type = typeof(XPCollection<>).MakeGenericType(member.CollectionElementType);
            return (XPCollection)Activator.CreateInstance(type, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                new object[] { session, owner, member }, null);
        }

        internal bool IsAssociation => member != null;

        protected override IEnumerable<object> LoadSource()
        {
            if (original != null) return original.Cast<object>().ToList();
            if (member == null) return Session.GetObjects(ObjectType, null, SelectDeleted);
            var other = member.GetAssociatedMember();
            if (other == null) return Enumerable.Empty<object>();
            if (member.IsManyToMany)
            {
                var snapshot = Session.Snapshot(owner);
                var keys = snapshot != null && snapshot.TryGetValue(member.Name, out var v) && v is List<Guid> l ? l : new List<Guid>();
                return keys.Select(k => Session.GetObjectByKey(ObjectType, k)).Where(o => o != null).ToList();
            }
            return Session.GetObjects(ObjectType, null, false).Where(o => ReferenceEquals(other.GetValue(o), owner)).Cast<object>().ToList();
        }

        public override int BaseAdd(object newObject)
        {
            if (member == null || member.IsManyToMany)
            {
                int index = base.BaseAdd(newObject);
                if (member != null) SyncOtherSide(newObject, true);
                return index;
            }
            member.GetAssociatedMember().SetValue(newObject, owner);
            InternalAdd(newObject);
            return IndexOf(newObject);
        }

        public override bool BaseRemove(object theObject)
        {
            if (member == null || member.IsManyToMany)
            {
                bool removed = base.BaseRemove(theObject);
                if (removed && member != null) SyncOtherSide(theObject, false);
                return removed;
            }
            if (!Contains(theObject)) return false;
            member.GetAssociatedMember().SetValue(theObject, null);
            InternalRemove(theObject);
            return true;
        }

        void SyncOtherSide(object item, bool add)
        {
            Session.MarkChanged(owner);
            if (item is PersistentBase other && other.TryGetBuiltCollection(member.GetAssociatedMember().Name, out var back))
            {
                if (add) back.InternalAdd(owner); else back.InternalRemove(owner);
            }
        }

        public int Add(object newObject) => BaseAdd(newObject);
        public void Remove(object theObject) => BaseRemove(theObject);
        public void AddRange(ICollection objects) => BaseAddRange(objects);
    }

    public class XPCollection<T> : XPCollection, IList<T>
    {
        public XPCollection(Session session) : base(session, typeof(T)) { }
        public XPCollection(Session session, bool loadingEnabled) : base(session, typeof(T), loadingEnabled) { }
        public XPCollection(Session session, CriteriaOperator criteria, params SortProperty[] sortProperties) : base(session, typeof(T), criteria, sortProperties) { }
        public XPCollection(Session session, IEnumerable originalCollection) : base(session, typeof(T), originalCollection, null) { }
        public XPCollection(Session session, IEnumerable originalCollection, CriteriaOperator filter) : base(session, typeof(T), originalCollection, filter) { }
        public XPCollection(XPBaseCollection originalCollection) : base(originalCollection.Session, typeof(T), originalCollection, null) { }
        public XPCollection(XPBaseCollection originalCollection, CriteriaOperator filter) : base(originalCollection.Session, typeof(T), originalCollection, filter) { }
        internal XPCollection(Session session, PersistentBase owner, XPMemberInfo member) : base(session, typeof(T), owner, member) { }

        public new T this[int index] { get => (T)base[index]; set => throw new NotSupportedException(); }
        public void Add(T item) => BaseAdd(item);
        public bool Remove(T item) => BaseRemove(item);
        public void AddRange(IEnumerable<T> items) { foreach (var item in items) BaseAdd(item); }
        public int IndexOf(T item) => base.IndexOf(item);
        public bool Contains(T item) => base.Contains(item);
        public void Insert(int index, T item) => BaseAdd(item);
        public void RemoveAt(int index) => BaseRemove(base[index]);
        public void Clear() { foreach (var o in Items.ToList()) BaseRemove(o); }
        public void CopyTo(T[] array, int arrayIndex) { foreach (T item in this) array[arrayIndex++] = item; }
        bool ICollection<T>.IsReadOnly => false;
        public new IEnumerator<T> GetEnumerator() => Items.Cast<T>().ToList().GetEnumerator();
    }
}

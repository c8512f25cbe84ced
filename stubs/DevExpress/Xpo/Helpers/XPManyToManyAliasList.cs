// Stand-in for the framework: a many-to-many list seen through a collection of link objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo.Helpers
{
    public class XPManyToManyAliasList<T> : IList<T>, IList
    {
        readonly PersistentBase owner;
        readonly XPMemberInfo linkCollectionMember;
        readonly string referenceName;

        internal XPManyToManyAliasList(PersistentBase owner, XPMemberInfo member)
        {
            this.owner = owner;
            linkCollectionMember = owner.ClassInfo.GetMember(member.ManyToManyAlias.OneToManyCollectionName);
            referenceName = member.ManyToManyAlias.ReferenceInTheIntermediateTableName;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        XPCollection Links => owner.GetCollectionByMember(linkCollectionMember);
        XPMemberInfo Reference => XPClassInfo.Get(linkCollectionMember.CollectionElementType).GetMember(referenceName);
        List<T> Items => Links.Cast<object>().Select(l => Reference.GetValue(l)).OfType<T>().ToList();

        public int Count => Items.Count;
        public T this[int index] { get => Items[index]; set => throw new NotSupportedException(); }

        public void Add(T item)
        {
            var link = Session.Construct(linkCollectionMember.CollectionElementType, owner.Session);
            Links.BaseAdd(link);
            Reference.SetValue(link, item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        public bool Remove(T item)
        {
            var link = Links.Cast<object>().FirstOrDefault(l => Equals(Reference.GetValue(l), item));
            if (link == null) return false;
            owner.Session.Delete(link);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return true;
        }

        public void Clear() { foreach (var item in Items) Remove(item); }
        public bool Contains(T item) => Items.Contains(item);
        public int IndexOf(T item) => Items.IndexOf(item);
        public void Insert(int index, T item) => Add(item);
        public void RemoveAt(int index) => Remove(Items[index]);
        public void CopyTo(T[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);
        public bool IsReadOnly => false;
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        object IList.this[int index] { get => this[index]; set => throw new NotSupportedException(); }
        int IList.Add(object value) { Add((T)value); return IndexOf((T)value); }
        bool IList.Contains(object value) => value is T t && Contains(t);
        int IList.IndexOf(object value) => value is T t ? IndexOf(t) : -1;
        void IList.Insert(int index, object value) => Add((T)value);
        void IList.Remove(object value) => Remove((T)value);
        bool IList.IsFixedSize => false;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)Items).CopyTo(array, index);
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;
    }
}

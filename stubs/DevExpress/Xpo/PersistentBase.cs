// Stand-in for the framework: the base of persistent classes (property storage with change
// notification, life-cycle hooks, association collections, expressions).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);

    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(string propertyName, object oldValue, object newValue)
        {
            PropertyName = propertyName; OldValue = oldValue; NewValue = newValue;
        }
        public string PropertyName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    [NonPersistent]
    public abstract class PersistentBase : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, XPCollection> collections = new Dictionary<string, XPCollection>();
        readonly Dictionary<string, object> aliasLists = new Dictionary<string, object>();
        bool isDeleted;
        /// <summary>
        /// Every object here gets a Guid key held in this field, whatever key member its class
        /// declares; in XPO, PersistentBase has no key of its own, and the class's key member with
        /// its own type serves as the key.
        /// </summary>
        internal Guid Key;

        protected PersistentBase(Session session)
        {
            Session = session ?? XpoDefault.Session;
            if (!Session.TakeConstructingForLoad())
            {
                Key = Guid.NewGuid();
                Session.RegisterNew(this);
                AfterConstruction();
            }
        }

        protected PersistentBase() : this(null) { }

        [Browsable(false)] public Session Session { get; }
        [Browsable(false)] public XPClassInfo ClassInfo => XPClassInfo.Get(GetType());
        [Browsable(false)] public bool IsLoading => Session.IsObjectLoading(this);
        [Browsable(false)] public bool IsSaving => Session.IsObjectSaving(this);
        [Browsable(false)] public bool IsDeleted => isDeleted;
        [Browsable(false)] public PersistentBase This => this;

        public event ObjectChangeEventHandler Changed;
        public event PropertyChangedEventHandler PropertyChanged;

        internal void MarkDeleted(bool value) { isDeleted = value; }
        internal void CallOnLoaded() => OnLoaded();
        internal void CallOnSaving() => OnSaving();
        internal void CallOnSaved() => OnSaved();
        internal void CallOnDeleting() => OnDeleting();
        internal void CallOnDeleted() => OnDeleted();

        public virtual void AfterConstruction() { }
        protected virtual void OnLoaded() { }
        protected virtual void OnSaving() { }
        protected virtual void OnSaved() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }
        protected virtual void Invalidate(bool disposing) { }

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            Session.RaiseObjectChanged(this, propertyName, oldValue, newValue);
            Changed?.Invoke(this, new ObjectChangeEventArgs(propertyName, oldValue, newValue));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnChanged(string propertyName) => OnChanged(propertyName, null, null);

        public void Save() => Session.Save(this);
        public void Delete() => Session.Delete(this);
        public void Reload() => Session.Reload(this);

        // ---- property storage ----

        void Changing(string name, object oldValue, object newValue)
        {
            Session.MarkChanged(this);
            Session.SyncAssociation(this, name, oldValue, newValue);
            OnChanged(name, oldValue, newValue);
        }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            if (EqualityComparer<T>.Default.Equals(propertyValueHolder, newValue)) return false;
            var oldValue = propertyValueHolder;
            propertyValueHolder = newValue;
            Changing(propertyName, oldValue, newValue);
            return true;
        }

        protected bool SetPropertyValue<T>(string propertyName, T newValue) => SetPropertyValue(propertyName, (object)newValue);

        protected bool SetPropertyValue(string propertyName, object newValue)
        {
            values.TryGetValue(propertyName, out var oldValue);
            if (Equals(oldValue, newValue)) return false;
            values[propertyName] = newValue;
            Changing(propertyName, oldValue, newValue);
            return true;
        }

        protected object GetPropertyValue(string propertyName) => values.TryGetValue(propertyName, out var value) ? value : null;

        protected T GetPropertyValue<T>(string propertyName) => values.TryGetValue(propertyName, out var value) && value is T typed ? typed : default(T);

        /// <summary>
        /// Delayed properties here read and write the same in-memory values as ordinary ones; in
        /// XPO, a delayed property's value is fetched from the database only when it is first read.
        /// </summary>
        protected object GetDelayedPropertyValue(string propertyName) => GetPropertyValue(propertyName);
        protected T GetDelayedPropertyValue<T>(string propertyName) => GetPropertyValue<T>(propertyName);
        protected bool SetDelayedPropertyValue(string propertyName, object value) => SetPropertyValue(propertyName, value);
        protected bool SetDelayedPropertyValue<T>(string propertyName, T value) => SetPropertyValue(propertyName, value);

        public object GetMemberValue(string propertyName)
        {
            // GCRecord here is not a stored field: it reads as 1 or null from the deleted flag,
            // and setting it deletes or revives the object, whereas XPO keeps GCRecord as a
            // persistent column.
            if (propertyName == "GCRecord") return isDeleted ? (object)1 : null;
            return DevExpress.Persistent.Base.ReflectionHelper.GetMemberValue(this, propertyName);
        }

        public void SetMemberValue(string propertyName, object newValue)
        {
            if (propertyName == "GCRecord")
            {
                if (newValue == null && isDeleted) Session.Revive(this);
                else if (newValue != null) Session.Delete(this);
                return;
            }
            var member = ClassInfo.FindMember(propertyName);
            if (member != null) member.SetValue(this, newValue);
            else SetPropertyValue(propertyName, newValue);
        }

        // ---- collections ----

        internal bool TryGetBuiltCollection(string name, out XPCollection collection) => collections.TryGetValue(name, out collection);
        internal void ClearCollections() { collections.Clear(); aliasLists.Clear(); }

        internal XPCollection GetCollectionByMember(XPMemberInfo member)
        {
            if (!collections.TryGetValue(member.Name, out var collection))
            {
                collection = CreateCollection(member);
                collections[member.Name] = collection;
            }
            return collection;
        }

        protected XPCollection GetCollection(string propertyName) => GetCollectionByMember(ClassInfo.GetMember(propertyName));

        protected XPCollection<T> GetCollection<T>(string propertyName) where T : class => (XPCollection<T>)GetCollection(propertyName);

        protected virtual XPCollection CreateCollection(XPMemberInfo property) => XPCollection.CreateAssociationCollection(Session, this, property);

        protected XPManyToManyAliasList<T> GetList<T>(string propertyName)
        {
            if (!aliasLists.TryGetValue(propertyName, out var list))
            {
                list = new XPManyToManyAliasList<T>(this, ClassInfo.GetMember(propertyName));
                aliasLists[propertyName] = list;
            }
            return (XPManyToManyAliasList<T>)list;
        }

        internal XPCollection GetLinkCollection(string name) => GetCollection(name);

        // ---- expressions ----

        public object Evaluate(string expression) => Evaluate(CriteriaOperator.Parse(expression));
        public object Evaluate(CriteriaOperator expression) => new ExpressionEvaluator(expression).Evaluate(this);

        protected object EvaluateAlias(string memberName)
        {
            var alias = ClassInfo.FindMember(memberName)?.AliasExpression;
            if (alias == null) throw new InvalidOperationException($"{memberName} has no persistent alias");
            return Evaluate(alias);
        }
    }

    [NonPersistent]
    public abstract class XPBaseObject : PersistentBase
    {
        protected XPBaseObject(Session session) : base(session) { }
        protected XPBaseObject() { }
    }

    [NonPersistent]
    public abstract class XPCustomObject : XPBaseObject
    {
        protected XPCustomObject(Session session) : base(session) { }
        protected XPCustomObject() { }
    }
}

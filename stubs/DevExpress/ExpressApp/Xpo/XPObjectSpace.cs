// Stand-in for the framework: object spaces over a unit of work, and their provider (one store per application).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Xpo
{
    public class XPObjectSpace : IObjectSpace
    {
        readonly HashSet<object> modified = new HashSet<object>();

        public XPObjectSpace(UnitOfWork session)
        {
            Session = session;
            Session.ObjectChanged += (obj, name, oldValue, newValue) =>
            {
                modified.Add(obj);
                ObjectChanged?.Invoke(this, new ObjectChangedEventArgs(obj, name, oldValue, newValue));
            };
        }

        public UnitOfWork Session { get; }
        public object Owner { get; set; }
        public bool IsDisposed { get; private set; }
        public XPObjectSpace ParentObjectSpace { get; internal set; }

        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;
        public event EventHandler<CancelEventArgs> Committing;
        public event EventHandler Committed;
        public event EventHandler<ObjectManipulatingEventArgs> ObjectSaving;
        public event EventHandler Reloaded;
        public event CancelEventHandler Refreshing;
        /// <summary>Raised in a commit once the objects' OnSaving has run (so over what is still to be saved), before they are stored; Cancel stops it.</summary>
        internal event EventHandler<CancelEventArgs> Validating;

        public T CreateObject<T>() => (T)CreateObject(typeof(T));
        public object CreateObject(Type type) => Activator.CreateInstance(type, Session);

        public T FindObject<T>(CriteriaOperator criteria) => Session.FindObject<T>(criteria);
        /// <summary>
        /// The inTransaction argument is ignored in this stub, and both overloads search only
        /// through Session.FindObject, whereas in XAF it decides whether objects not yet committed
        /// are searched too.
        /// </summary>
        public T FindObject<T>(CriteriaOperator criteria, bool inTransaction) => Session.FindObject<T>(criteria);
        public object FindObject(Type type, CriteriaOperator criteria) => Session.FindObject(type, criteria);
        public object FindObject(Type type, CriteriaOperator criteria, bool inTransaction) => Session.FindObject(type, criteria);

        public IList<T> GetObjects<T>(CriteriaOperator criteria) => Session.GetObjects(typeof(T), criteria, false).Cast<T>().ToList();
        public IList<T> GetObjects<T>() => GetObjects<T>(null);

        public IList CreateCollection(Type type) => CreateCollection(type, null, null);
        public IList CreateCollection(Type type, CriteriaOperator criteria) => CreateCollection(type, criteria, null);
        public IList CreateCollection(Type type, CriteriaOperator criteria, IList<SortProperty> sorting) =>
            (IList)Activator.CreateInstance(typeof(XPCollection<>).MakeGenericType(type), Session, criteria, (sorting ?? new SortProperty[0]).ToArray());

        public T GetObject<T>(T obj) => (T)GetObject((object)obj);
        public object GetObject(object obj) => Session.GetObject(obj);
        public T GetObjectByKey<T>(object key) => (T)Session.GetObjectByKey(typeof(T), key);
        public object GetObjectByKey(Type type, object key) => Session.GetObjectByKey(type, key);
        public object GetKeyValue(object obj) => (obj as PersistentBase)?.Key;
        public string GetObjectHandle(object obj) => obj.GetType().FullName + "(" + GetKeyValue(obj) + ")";

        public bool IsNewObject(object obj) => Session.IsNewObject(obj);
        public bool IsModified => modified.Count > 0 || Session.InTransaction;
        public void SetModified(object obj) { modified.Add(obj); if (obj is PersistentBase p) Session.MarkChanged(p); }
        public void RemoveFromModifiedObjects(object obj)
        {
            modified.Remove(obj);
            Session.RemoveFromSave(obj);
        }
        public object ReloadObject(object obj) { Session.Reload(obj); return obj; }
        public void Delete(object obj) { if (obj is IEnumerable list && !(obj is PersistentBase)) Session.Delete(list.Cast<object>().ToList()); else Session.Delete(obj); modified.Add(obj); }

        public void CommitChanges()
        {
            var args = new CancelEventArgs();
            Committing?.Invoke(this, args);
            if (args.Cancel) return;
            foreach (var obj in Session.GetObjectsToSave()) ObjectSaving?.Invoke(this, new ObjectManipulatingEventArgs(obj));
            if (!Session.CommitChanges(() => { Validating?.Invoke(this, args); return !args.Cancel; })) return;
            modified.Clear();
            Committed?.Invoke(this, EventArgs.Empty);
        }

        public void Rollback()
        {
            Session.Rollback();
            modified.Clear();
        }

        public void Refresh()
        {
            var args = new CancelEventArgs();
            Refreshing?.Invoke(this, args);
            if (args.Cancel) return;
            Rollback();
            Session.DropIdentityMap();
            Reloaded?.Invoke(this, EventArgs.Empty);
        }

        public IObjectSpace CreateNestedObjectSpace() => new XPNestedObjectSpace(this);

        public void Dispose() { IsDisposed = true; Session.Dispose(); }
    }

    /// <summary>An object space whose commits go into its parent object space.</summary>
    public class XPNestedObjectSpace : XPObjectSpace
    {
        public XPNestedObjectSpace(XPObjectSpace parent) : base(new NestedUnitOfWork(parent.Session)) { ParentObjectSpace = parent; }
    }

    public class XPObjectSpaceProvider : IObjectSpaceProvider
    {
        readonly IDataLayer dataLayer;

        /// <summary>
        /// The connection argument is ignored in this stub: the data layer is always built from the
        /// connection string alone, whereas XAF's provider uses a given connection.
        /// </summary>
        public XPObjectSpaceProvider(string connectionString, System.Data.IDbConnection connection)
        {
            ConnectionString = connectionString;
            dataLayer = new SimpleDataLayer(connectionString);
        }

        public XPObjectSpaceProvider(string connectionString) : this(connectionString, null) { }

        public string ConnectionString { get; }
        public IDataLayer DataLayer => dataLayer;

        public IObjectSpace CreateObjectSpace() => new XPObjectSpace(new UnitOfWork(dataLayer));
        /// <summary>
        /// allowUpdateSchema is ignored and no schema update is done here, unlike XAF, where the
        /// updating object space can update the database schema.
        /// </summary>
        public IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema) => CreateObjectSpace();
    }
}

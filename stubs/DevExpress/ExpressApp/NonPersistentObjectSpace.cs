// Stand-in for the framework: an object space for plain objects that are not stored (parameters of popups).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp
{
    public class NonPersistentObjectSpace : IObjectSpace
    {
        public T CreateObject<T>() => (T)CreateObject(typeof(T));
        public object CreateObject(Type type) => Activator.CreateInstance(type);
        public T FindObject<T>(CriteriaOperator criteria) => default(T);
        public T FindObject<T>(CriteriaOperator criteria, bool inTransaction) => default(T);
        public object FindObject(Type type, CriteriaOperator criteria) => null;
        public object FindObject(Type type, CriteriaOperator criteria, bool inTransaction) => null;
        /// <summary>
        /// This always gives an empty list; the framework's non-persistent object space raises
        /// ObjectsGetting so that handlers can supply the objects.
        /// </summary>
        public IList<T> GetObjects<T>(CriteriaOperator criteria) => new List<T>();
        public IList<T> GetObjects<T>() => new List<T>();
        public IList CreateCollection(Type type) => new ArrayList();
        public IList CreateCollection(Type type, CriteriaOperator criteria) => new ArrayList();
        public IList CreateCollection(Type type, CriteriaOperator criteria, IList<SortProperty> sorting) => new ArrayList();
        public T GetObject<T>(T obj) => obj;
        public object GetObject(object obj) => obj;
        public T GetObjectByKey<T>(object key) => default(T);
        public object GetObjectByKey(Type type, object key) => null;
        public object GetKeyValue(object obj) => null;
        public string GetObjectHandle(object obj) => obj?.GetHashCode().ToString();
        public bool IsNewObject(object obj) => true;
        public bool IsModified => false;
        public void SetModified(object obj) { }
        public object ReloadObject(object obj) => obj;
        public void RemoveFromModifiedObjects(object obj) { }
        public void Delete(object obj) { }
        public void CommitChanges() { Committing?.Invoke(this, new CancelEventArgs()); Committed?.Invoke(this, EventArgs.Empty); }
        public void Rollback() { }
        public void Refresh() { Refreshing?.Invoke(this, new CancelEventArgs()); Reloaded?.Invoke(this, EventArgs.Empty); }
        /// <summary>
        /// This returns this same object space; the framework creates a separate nested one.
        /// </summary>
        public IObjectSpace CreateNestedObjectSpace() => this;
        public object Owner { get; set; }
        public bool IsDisposed { get; private set; }
        public void Dispose() => IsDisposed = true;
        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;
        public event EventHandler<CancelEventArgs> Committing;
        public event EventHandler Committed;
        public event EventHandler<ObjectManipulatingEventArgs> ObjectSaving;
        public event EventHandler Reloaded;
        public event CancelEventHandler Refreshing;
    }
}

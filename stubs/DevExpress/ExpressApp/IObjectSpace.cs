// Stand-in for the framework: the object space contract that the program's controllers and models call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp
{
    public interface IObjectSpace : IDisposable
    {
        T CreateObject<T>();
        object CreateObject(Type type);
        T FindObject<T>(CriteriaOperator criteria);
        T FindObject<T>(CriteriaOperator criteria, bool inTransaction);
        object FindObject(Type type, CriteriaOperator criteria);
        object FindObject(Type type, CriteriaOperator criteria, bool inTransaction);
        IList<T> GetObjects<T>(CriteriaOperator criteria);
        IList<T> GetObjects<T>();
        IList CreateCollection(Type type);
        IList CreateCollection(Type type, CriteriaOperator criteria);
        IList CreateCollection(Type type, CriteriaOperator criteria, IList<SortProperty> sorting);
        T GetObject<T>(T obj);
        object GetObject(object obj);
        T GetObjectByKey<T>(object key);
        object GetObjectByKey(Type type, object key);
        object GetKeyValue(object obj);
        string GetObjectHandle(object obj);
        bool IsNewObject(object obj);
        bool IsModified { get; }
        void SetModified(object obj);
        object ReloadObject(object obj);
        void RemoveFromModifiedObjects(object obj);
        void Delete(object obj);
        void CommitChanges();
        void Rollback();
        void Refresh();
        IObjectSpace CreateNestedObjectSpace();
        object Owner { get; set; }
        bool IsDisposed { get; }
        event EventHandler<ObjectChangedEventArgs> ObjectChanged;
        event EventHandler<CancelEventArgs> Committing;
        event EventHandler Committed;
        event EventHandler<ObjectManipulatingEventArgs> ObjectSaving;
        event EventHandler Reloaded;
        event CancelEventHandler Refreshing;
    }

    public interface IObjectSpaceProvider
    {
        IObjectSpace CreateObjectSpace();
        IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema);
        string ConnectionString { get; }
    }

    public class ObjectChangedEventArgs : EventArgs
    {
        public ObjectChangedEventArgs(object obj, string propertyName, object oldValue, object newValue)
        {
            Object = obj; PropertyName = propertyName; OldValue = oldValue; NewValue = newValue;
        }
        public object Object { get; }
        public string PropertyName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class ObjectManipulatingEventArgs : EventArgs
    {
        public ObjectManipulatingEventArgs(object obj) { Object = obj; }
        public object Object { get; }
    }
}

// Stand-in for the framework: views over objects (list, detail, dashboard) and the collection
// sources that feed list views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp
{
    public abstract class View : IDisposable
    {
        object currentObject;

        protected View(IObjectSpace objectSpace, ITypeInfo objectTypeInfo, bool isRoot)
        {
            ObjectSpace = objectSpace;
            ObjectTypeInfo = objectTypeInfo;
            IsRoot = isRoot;
        }

        public string Id { get; set; }
        public string Caption { get; set; }
        public IModelView Model { get; set; }
        public IObjectSpace ObjectSpace { get; }
        public ITypeInfo ObjectTypeInfo { get; }
        public Type ObjectType => ObjectTypeInfo?.Type;
        public bool IsRoot { get; internal set; }
        public BoolList AllowEdit { get; } = new BoolList();
        public BoolList AllowNew { get; } = new BoolList();
        public BoolList AllowDelete { get; } = new BoolList();
        public object Control { get; set; }
        public bool IsControlCreated { get; private set; }
        public bool IsDisposed { get; private set; }
        public XafApplication Application { get; internal set; }

        public event EventHandler CurrentObjectChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler ControlsCreated;
        public event CancelEventHandler Closing;
        public event EventHandler Closed;
        public event CancelEventHandler Disposing;

        public virtual object CurrentObject
        {
            get => currentObject;
            set
            {
                if (ReferenceEquals(currentObject, value)) return;
                currentObject = value;
                CurrentObjectChanged?.Invoke(this, EventArgs.Empty);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual IList SelectedObjects => CurrentObject == null ? new object[0] : new[] { CurrentObject };

        protected void RaiseSelectionChanged() => SelectionChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Creates the view's controls (the windows layer builds the visible ones).</summary>
        public void CreateControls()
        {
            if (IsControlCreated) return;
            IsControlCreated = true;
            (this as ListView)?.Editor?.CreateControls();
            if (Control == null) Control = Application?.CreateViewControl(this);
            (this as DetailView)?.CreateListPropertyEditors();
            ControlsCreated?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Refresh() { }
        public virtual void RefreshDataSource() { }
        /// <summary>
        /// SaveModel does nothing in this stub, unlike XAF, where it writes the view's current
        /// settings back to the application model.
        /// </summary>
        public void SaveModel() { }

        public bool Close()
        {
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel) return false;
            Closed?.Invoke(this, EventArgs.Empty);
            Dispose();
            return true;
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            var args = new CancelEventArgs();
            Disposing?.Invoke(this, args);
            IsDisposed = true;
        }

        public override string ToString() => Id;
    }

    public abstract class ObjectView : View
    {
        protected ObjectView(IObjectSpace objectSpace, ITypeInfo objectTypeInfo, bool isRoot) : base(objectSpace, objectTypeInfo, isRoot) { }
    }

    public class DetailView : ObjectView
    {
        readonly List<ViewItem> items = new List<ViewItem>();

        public DetailView(IObjectSpace objectSpace, object obj, ITypeInfo typeInfo, bool isRoot) : base(objectSpace, typeInfo, isRoot)
        {
            CurrentObject = obj;
            CurrentObjectChanged += (s, e) => { foreach (var item in items) item.CurrentObject = CurrentObject; };
        }

        public new IModelDetailView Model { get => (IModelDetailView)base.Model; set => base.Model = value; }
        public IEnumerable<ViewItem> Items => items;
        public void AddItem(ViewItem item) { items.Add(item); item.View = this; item.CurrentObject = CurrentObject; }
        public IList<T> GetItems<T>() => items.OfType<T>().ToList();
        public ViewItem FindItem(string id) => items.FirstOrDefault(i => i.Id == id);

        /// <summary>A nested list view for each shown collection member that the view's control has not made.</summary>
        internal void CreateListPropertyEditors()
        {
            if (Application == null || ObjectTypeInfo == null) return;
            foreach (var member in Win.Editors.MemberValues.VisibleMembers(ObjectTypeInfo, Model).Where(m => ListPropertyEditor.IsNestedList(m) && FindItem(m.Name) == null))
            {
                var editor = new ListPropertyEditor(ObjectType, Win.Editors.ObjectEditorPanel.ItemModel(this, member.Name));
                AddItem(editor);
                editor.Setup(ObjectSpace, Application);
                editor.CreateControl();
            }
        }
    }

    public class ListView : ObjectView
    {
        IList selection = new object[0];

        public ListView(CollectionSourceBase collectionSource, bool isRoot) : base(collectionSource.ObjectSpace, collectionSource.ObjectTypeInfo, isRoot)
        {
            CollectionSource = collectionSource;
        }

        public new IModelListView Model { get => (IModelListView)base.Model; set => base.Model = value; }
        public CollectionSourceBase CollectionSource { get; }
        ListEditor editor;
        public ListEditor Editor { get => editor; set { editor = value; if (value != null) value.View = this; } }
        public DetailView EditView { get; set; }
        public override IList SelectedObjects => selection;

        /// <summary>What the user has selected in the list.</summary>
        public void SetSelection(IList objects)
        {
            selection = objects?.Cast<object>().ToList() ?? new List<object>();
            CurrentObject = selection.Count > 0 ? selection[0] : null;
            RaiseSelectionChanged();
        }

        public override void RefreshDataSource() => CollectionSource.Reload();
        public override void Refresh() => RefreshDataSource();
    }

    public class DashboardView : View
    {
        public DashboardView(IObjectSpace objectSpace, bool isRoot) : base(objectSpace, null, isRoot) { }
        public List<View> Items { get; } = new List<View>();
    }

    public class CriteriaDictionary : Dictionary<string, CriteriaOperator>
    {
        internal event EventHandler Changed;
        public new CriteriaOperator this[string key]
        {
            get => TryGetValue(key, out var c) ? c : null;
            set { base[key] = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
        public new bool Remove(string key) { bool removed = base.Remove(key); Changed?.Invoke(this, EventArgs.Empty); return removed; }
    }

    public abstract class CollectionSourceBase
    {
        IList collection;
        int updating;

        protected CollectionSourceBase(IObjectSpace objectSpace, Type objectType)
        {
            ObjectSpace = objectSpace;
            ObjectTypeInfo = XafTypesInfo.Instance.FindTypeInfo(objectType);
            Criteria.Changed += (s, e) => { if (updating == 0) Reload(); };
        }

        public IObjectSpace ObjectSpace { get; }
        public ITypeInfo ObjectTypeInfo { get; }
        public CriteriaDictionary Criteria { get; } = new CriteriaDictionary();
        public event EventHandler CollectionChanged;

        public CriteriaOperator CombinedCriteria =>
            Criteria.Values.Count(c => !ReferenceEquals(c, null)) == 0 ? null
                : new GroupOperator(GroupOperatorType.And, Criteria.Values.Where(c => !ReferenceEquals(c, null)).ToArray());

        protected abstract IList CreateCollection();

        public IList Collection => collection ?? (collection = CreateCollection());
        public IList List => Collection;
        public int GetCount() => Collection.Count;
        public void BeginUpdateCriteria() => updating++;
        public void EndUpdateCriteria() { if (--updating == 0) Reload(); }

        public virtual void Reload()
        {
            collection = null;
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Add(object obj) => Collection.Add(obj);
        public virtual void Remove(object obj) => Collection.Remove(obj);
    }

    public enum CollectionSourceMode { Normal, Proxy }

    public class CollectionSource : CollectionSourceBase
    {
        public CollectionSource(IObjectSpace objectSpace, Type objectType) : base(objectSpace, objectType) { }
        /// <summary>
        /// The mode argument is ignored in this stub, so both constructors behave the same and
        /// always wrap the collection in a ProxyCollection. In XAF, CollectionSourceMode decides
        /// how the collection source holds its collection.
        /// </summary>
        public CollectionSource(IObjectSpace objectSpace, Type objectType, CollectionSourceMode mode) : base(objectSpace, objectType) { }

        protected override IList CreateCollection() => new ProxyCollection(ObjectSpace.CreateCollection(ObjectTypeInfo.Type, CombinedCriteria));
    }

    public class PropertyCollectionSource : CollectionSourceBase
    {
        public PropertyCollectionSource(IObjectSpace objectSpace, Type masterObjectType, object masterObject, IMemberInfo memberInfo)
            : base(objectSpace, memberInfo.ListElementType)
        {
            MasterObject = masterObject; MemberInfo = memberInfo;
        }

        public object MasterObject { get; private set; }
        public IMemberInfo MemberInfo { get; }

        /// <summary>Shows the collection of another master object (the detail view's new current object).</summary>
        internal void SetMasterObject(object masterObject) { MasterObject = masterObject; Reload(); }

        protected override IList CreateCollection()
        {
            var list = (MasterObject == null ? null : (IList)MemberInfo.GetValue(MasterObject)) ?? new object[0];
            var criteria = CombinedCriteria;
            if (ReferenceEquals(criteria, null)) return new ProxyCollection(list);
            var evaluator = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(criteria);
            return new ProxyCollection(list, list.Cast<object>().Where(evaluator.Fit).ToList());
        }

        public override void Add(object obj) => ((IList)MemberInfo.GetValue(MasterObject)).Add(obj);
        public override void Remove(object obj) => ((IList)MemberInfo.GetValue(MasterObject)).Remove(obj);
    }

    /// <summary>A list over another collection; changes go to the original.</summary>
    public class ProxyCollection : IList
    {
        readonly IList items;
        public ProxyCollection(IList originalCollection) : this(originalCollection, null) { }
        internal ProxyCollection(IList originalCollection, IList filtered) { OriginalCollection = originalCollection; items = filtered; }
        public IList OriginalCollection { get; }
        IList Items => items ?? OriginalCollection;
        public object this[int index] { get => Items[index]; set => Items[index] = value; }
        public int Count => Items.Count;
        public int Add(object value) { OriginalCollection.Add(value); items?.Add(value); return Items.IndexOf(value); }
        public void Remove(object value) { OriginalCollection.Remove(value); items?.Remove(value); }
        public bool Contains(object value) => Items.Contains(value);
        public int IndexOf(object value) => Items.IndexOf(value);
        public void Clear() { foreach (var o in Items.Cast<object>().ToList()) Remove(o); }
        public void Insert(int index, object value) => Add(value);
        public void RemoveAt(int index) => Remove(Items[index]);
        public bool IsReadOnly => false;
        public bool IsFixedSize => false;
        public void CopyTo(Array array, int index) => Items.CopyTo(array, index);
        public object SyncRoot => this;
        public bool IsSynchronized => false;
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}

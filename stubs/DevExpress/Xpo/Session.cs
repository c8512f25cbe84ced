// Stand-in for the framework: sessions and units of work over the in-memory store (identity map,
// change tracking, commit with OnSaving/OnSaved, deferred deletion, nested units of work).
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
    public class Session : IDisposable
    {
        internal readonly IObjectSource Source;
        internal readonly Session Parent;
        readonly Dictionary<Guid, PersistentBase> identity = new Dictionary<Guid, PersistentBase>();
        readonly Dictionary<PersistentBase, Dictionary<string, object>> snapshots = new Dictionary<PersistentBase, Dictionary<string, object>>();
        readonly HashSet<PersistentBase> newObjects = new HashSet<PersistentBase>();
        readonly HashSet<PersistentBase> marked = new HashSet<PersistentBase>();
        readonly List<PersistentBase> deleted = new List<PersistentBase>();
        readonly HashSet<PersistentBase> loadingObjects = new HashSet<PersistentBase>();
        readonly HashSet<PersistentBase> savingObjects = new HashSet<PersistentBase>();
        bool constructingForLoad;
        bool committing;

        static Session()
        {
            ExpressionEvaluator.IsNewObject = obj => obj is PersistentBase p && p.Session.IsNewObject(p);
        }

        public Session() : this(XpoDefault.DataLayer ?? XpoDefault.GetDataLayer(XpoDefault.ConnectionString, AutoCreateOption.DatabaseAndSchema)) { }

        public Session(IDataLayer layer)
        {
            DataLayer = layer;
            // Only a SimpleDataLayer is accepted here, and any other IDataLayer fails this cast;
            // XPO's Session works with any data layer.
            Source = ((SimpleDataLayer)layer).Store;
        }

        internal Session(Session parent)
        {
            Parent = parent;
            DataLayer = parent.DataLayer;
            Source = new ParentSource(parent);
        }

        public IDataLayer DataLayer { get; }
        public XPDictionary Dictionary { get; } = new XPDictionary();
        /// <summary>
        /// Stored but never read in this stub, so it has no effect on how objects are cached,
        /// unlike XPO.
        /// </summary>
        public IdentityMapBehavior IdentityMapBehavior { get; set; }
        /// <summary>
        /// Always true in this stub; in XPO, it reports whether a connection to the data store is
        /// open.
        /// </summary>
        public bool IsConnected => true;
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Here this is true only while changes are pending; in XPO, a UnitOfWork is always in a
        /// transaction, and a plain Session only between BeginTransaction and its commit or
        /// rollback.
        /// </summary>
        public bool InTransaction => newObjects.Count > 0 || marked.Count > 0 || deleted.Count > 0;

        /// <summary>Raised for every property change of an object of this session (not while it loads).</summary>
        internal event Action<PersistentBase, string, object, object> ObjectChanged;

        public XPClassInfo GetClassInfo(Type type) => XPClassInfo.Get(type);
        public XPClassInfo GetClassInfo(object obj) => XPClassInfo.Get(obj.GetType());

        // ---- objects of this session ----

        internal bool TakeConstructingForLoad()
        {
            bool value = constructingForLoad;
            constructingForLoad = false;
            return value;
        }

        internal void RegisterNew(PersistentBase obj)
        {
            identity[obj.Key] = obj;
            newObjects.Add(obj);
        }

        internal bool IsObjectLoading(PersistentBase obj) => loadingObjects.Contains(obj);
        internal bool IsObjectSaving(PersistentBase obj) => savingObjects.Contains(obj);

        public bool IsNewObject(object obj)
        {
            if (!(obj is PersistentBase p)) return false;
            if (newObjects.Contains(p)) return true;
            return Parent != null && Parent.identity.TryGetValue(p.Key, out var inParent) && Parent.IsNewObject(inParent);
        }

        public bool IsObjectMarkedDeleted(object obj) => obj is PersistentBase p && p.IsDeleted;

        public ICollection GetObjectsToSave() => identity.Values.Where(IsChanged).ToList();

        /// <summary>A new object left out of what the session saves.</summary>
        internal void RemoveFromSave(object obj)
        {
            if (obj is PersistentBase p && newObjects.Remove(p)) identity.Remove(p.Key);
        }

        /// <summary>This session's object for a stored record; an object unchanged here takes the values stored since it was loaded.</summary>
        PersistentBase Load(ObjectRecord record)
        {
            if (identity.TryGetValue(record.Key, out var existing))
            {
                var snapshot = Snapshot(existing);
                if (snapshot != null && !loadingObjects.Contains(existing) && !committing && !IsChanged(existing)
                    && record.Values.Any(v => !snapshot.TryGetValue(v.Key, out var old) || !SameValue(old, v.Value)))
                    ApplyLoaded(existing, record);
                return existing;
            }
            constructingForLoad = true;
            var obj = Construct(record.Type, this);
            constructingForLoad = false;
            obj.Key = record.Key;
            identity[record.Key] = obj;
            ApplyLoaded(obj, record);
            return obj;
        }

        void ApplyLoaded(PersistentBase obj, ObjectRecord record)
        {
            loadingObjects.Add(obj);
            try
            {
                obj.MarkDeleted(record.Deleted);
                foreach (var member in obj.ClassInfo.PersistentProperties)
                {
                    if (member.IsReadOnly || member.IsKey || !record.Values.TryGetValue(member.Name, out var value)) continue;
                    member.SetValue(obj, FromStorage(member, value));
                }
                snapshots[obj] = ReadValues(obj, record.Values);
            }
            finally { loadingObjects.Remove(obj); }
            obj.CallOnLoaded();
        }

        internal object FromStorage(XPMemberInfo member, object value)
        {
            if (member.Converter != null) return member.Converter.ConvertFromStorageType(value);
            if (member.IsReference) return value is Guid key ? GetObjectByKey(member.MemberType, key) : null;
            return value;
        }

        internal Dictionary<string, object> ReadValues(PersistentBase obj, Dictionary<string, object> fallback)
        {
            var values = new Dictionary<string, object>();
            foreach (var member in obj.ClassInfo.PersistentProperties)
            {
                var value = member.GetValue(obj);
                if (member.Converter != null) value = member.Converter.ConvertToStorageType(value);
                else if (value is PersistentBase reference) value = reference.Key;
                values[member.Name] = value;
            }
            foreach (var member in obj.ClassInfo.AssociationListProperties.Where(m => m.IsManyToMany))
            {
                if (obj.TryGetBuiltCollection(member.Name, out var collection))
                    values[member.Name] = collection.Cast<PersistentBase>().Select(o => o.Key).ToList();
                else if (fallback != null && fallback.TryGetValue(member.Name, out var keys) && keys is List<Guid> list)
                    values[member.Name] = new List<Guid>(list);
            }
            return values;
        }

        internal Dictionary<string, object> Snapshot(PersistentBase obj) => snapshots.TryGetValue(obj, out var s) ? s : null;

        internal static Dictionary<string, object> CopyValues(Dictionary<string, object> values) =>
            values.ToDictionary(v => v.Key, v => v.Value is List<Guid> l ? new List<Guid>(l) : v.Value);

        static bool SameValue(object a, object b)
        {
            if (a is byte[] x && b is byte[] y) return x.SequenceEqual(y);
            if (a is List<Guid> l1 && b is List<Guid> l2) return l1.Count == l2.Count && !l1.Except(l2).Any();
            return Equals(a, b);
        }

        bool IsChanged(PersistentBase obj)
        {
            if (newObjects.Contains(obj) || marked.Contains(obj) || deleted.Contains(obj)) return true;
            var snapshot = Snapshot(obj);
            if (snapshot == null) return false;
            var current = ReadValues(obj, snapshot);
            return current.Any(v => !snapshot.TryGetValue(v.Key, out var old) || !SameValue(old, v.Value));
        }

        // ---- changes made through objects ----

        internal void SyncAssociation(PersistentBase obj, string name, object oldValue, object newValue)
        {
            if (loadingObjects.Contains(obj)) return;
            var member = obj.ClassInfo.FindMember(name);
            if (member != null && member.IsAssociation)
            {
                var other = member.GetAssociatedMember();
                if (other != null)
                {
                    if (oldValue is PersistentBase oldOwner && oldOwner.TryGetBuiltCollection(other.Name, out var oldList)) oldList.InternalRemove(obj);
                    if (newValue is PersistentBase newOwner && newOwner.TryGetBuiltCollection(other.Name, out var newList)) newList.InternalAdd(obj);
                }
            }
        }

        internal void RaiseObjectChanged(PersistentBase obj, string name, object oldValue, object newValue)
        {
            if (!loadingObjects.Contains(obj)) ObjectChanged?.Invoke(obj, name, oldValue, newValue);
        }

        internal static PersistentBase Construct(Type type, Session session) =>
            (PersistentBase)Activator.CreateInstance(type, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { session }, null);

        internal void MarkChanged(PersistentBase obj)
        {
            if (!loadingObjects.Contains(obj)) marked.Add(obj);
        }

        public void Save(object obj)
        {
            if (obj is PersistentBase p)
            {
                marked.Add(p);
                if (GetType() == typeof(Session) && !committing) CommitChanges();
            }
        }

        public void Delete(object obj)
        {
            if (!(obj is PersistentBase p) || p.IsDeleted) return;
            p.CallOnDeleting();
            p.MarkDeleted(true);
            deleted.Add(p);
            foreach (var member in p.ClassInfo.AssociationListProperties)
            {
                var collection = p.GetCollectionByMember(member);
                foreach (PersistentBase item in collection.Cast<PersistentBase>().ToList())
                {
                    if (member.IsAggregated) Delete(item);
                    else if (member.IsManyToMany) collection.Remove(item);
                    else member.GetAssociatedMember()?.SetValue(item, null);
                }
            }
            foreach (var member in p.ClassInfo.PersistentProperties.Where(m => m.IsAssociation))
                if (member.GetValue(p) is PersistentBase owner && owner.TryGetBuiltCollection(member.GetAssociatedMember()?.Name ?? "", out var list))
                    list.InternalRemove(p);
            p.CallOnDeleted();
        }

        public void Delete(ICollection objects)
        {
            foreach (var obj in objects.Cast<object>().ToList()) Delete(obj);
        }

        internal void Revive(PersistentBase obj)
        {
            obj.MarkDeleted(false);
            deleted.Remove(obj);
            marked.Add(obj);
        }

        // ---- queries ----

        internal List<PersistentBase> GetObjects(Type type, CriteriaOperator criteria, bool selectDeleted)
        {
            foreach (var record in Source.Query(type, selectDeleted)) Load(record);
            var evaluator = ReferenceEquals(criteria, null) ? null : new ExpressionEvaluator(criteria);
            return identity.Values.Where(o => type.IsInstanceOfType(o) && (selectDeleted || !o.IsDeleted))
                .Where(o => evaluator == null || evaluator.Fit(o)).ToList();
        }

        /// <summary>
        /// Sorting and topSelectedRecords are applied, but force is ignored here; in XPO, force
        /// makes the query reload the objects from the database.
        /// </summary>
        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator criteria, SortingCollection sorting, int topSelectedRecords, bool selectDeleted, bool force) =>
            XPBaseCollection.Sort(GetObjects(classInfo.ClassType, criteria, selectDeleted), sorting, topSelectedRecords);

        public T FindObject<T>(CriteriaOperator criteria) => (T)FindObject(typeof(T), criteria, false);
        public T FindObject<T>(CriteriaOperator criteria, bool selectDeleted) => (T)FindObject(typeof(T), criteria, selectDeleted);
        /// <summary>
        /// The behavior argument is ignored, so matching always runs over this session's in-memory
        /// objects, uncommitted changes included; XPO does that only for InTransaction and checks
        /// the stored state for BeforeTransaction.
        /// </summary>
        public T FindObject<T>(PersistentCriteriaEvaluationBehavior behavior, CriteriaOperator criteria) => (T)FindObject(typeof(T), criteria, false);
        public object FindObject(Type type, CriteriaOperator criteria) => FindObject(type, criteria, false);
        public object FindObject(Type type, CriteriaOperator criteria, bool selectDeleted) => GetObjects(type, criteria, selectDeleted).FirstOrDefault();
        public object FindObject(PersistentCriteriaEvaluationBehavior behavior, Type type, CriteriaOperator criteria) => FindObject(type, criteria, false);

        public object GetObjectByKey(Type type, object key)
        {
            if (key is PersistentBase keyObject) key = keyObject.Key;
            if (key is string text) key = new Guid(text);
            // A key other than a Guid, its string form or a persistent object gives null here; XPO
            // looks up a key of whatever type the class's key member has.
            if (!(key is Guid guid)) return null;
            if (identity.TryGetValue(guid, out var existing)) return type.IsInstanceOfType(existing) && !existing.IsDeleted ? existing : null;
            var record = Source.Get(guid);
            return record != null && !record.Deleted && type.IsAssignableFrom(record.Type) ? Load(record) : null;
        }

        public T GetObjectByKey<T>(object key) => (T)GetObjectByKey(typeof(T), key);

        /// <summary>This session's copy of an object of another session (or the object itself).</summary>
        public object GetObject(object obj)
        {
            if (!(obj is PersistentBase p)) return obj;
            if (p.Session == this) return p;
            return GetObjectByKey(p.GetType(), p.Key);
        }

        /// <summary>An expression over the stored objects (not those that are new in this session).</summary>
        public object Evaluate(Type type, CriteriaOperator expression, CriteriaOperator criteria) =>
            new ExpressionEvaluator(expression).Evaluate(GetObjects(type, criteria, false).Where(o => !IsNewObject(o)).ToList());


        // ---- raw SQL: SQL Server can't be had, so the in-memory store answers with no rows; ----
        // ---- BACKUP DATABASE … TO DISK and RESTORE DATABASE … FROM DISK write and read its data ----

        public int ExecuteNonQuery(string sql) => ExecuteNonQuery(sql, new string[0], new object[0]);

        public int ExecuteNonQuery(string sql, string[] parameterNames, object[] parameterValues)
        {
            var disk = System.Text.RegularExpressions.Regex.Match(sql, @"\b(BACKUP|RESTORE)\s+DATABASE\b.*?\b(?:TO|FROM)\s+DISK\s*=\s*(?:@(\w+)|'([^']*)')",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
            if (!disk.Success) return 0;
            string path = disk.Groups[2].Success ? Convert.ToString(parameterValues[Array.IndexOf(parameterNames, disk.Groups[2].Value)]) : disk.Groups[3].Value;
            var store = ((SimpleDataLayer)DataLayer).Store;
            if (disk.Groups[1].Value.Equals("BACKUP", StringComparison.OrdinalIgnoreCase)) store.BackupTo(path);
            else store.RestoreFrom(path);
            return -1;
        }

        public object ExecuteScalar(string sql) => null;
        public SelectedData ExecuteQuery(string sql) => new SelectedData(new SelectStatementResult());

        // ---- commit ----

        public virtual void CommitChanges() => CommitChanges(null);

        /// <summary>Commits; check, asked once the objects' OnSaving has run and before anything is stored, cancels the commit by false.</summary>
        internal bool CommitChanges(Func<bool> check)
        {
            if (committing) return true;
            committing = true;
            var processed = new List<PersistentBase>();
            try
            {
                while (true)
                {
                    var pending = identity.Values.Concat(deleted).Distinct().Where(o => !processed.Contains(o) && o.ClassInfo.IsPersistent && IsChanged(o)).ToList();
                    if (pending.Count == 0) break;
                    foreach (var obj in pending)
                    {
                        processed.Add(obj);
                        if (obj.IsDeleted) continue;
                        savingObjects.Add(obj);
                        obj.CallOnSaving();
                    }
                }
                if (check != null && !check()) return false;
                var saved = new List<ObjectRecord>();
                var links = new List<LinkChange>();
                foreach (var obj in processed.Where(o => !o.IsDeleted))
                {
                    var values = ReadValues(obj, Snapshot(obj));
                    saved.Add(new ObjectRecord { Type = obj.GetType(), Key = obj.Key, Values = values });
                    CollectLinkChanges(obj, values, links);
                }
                var removed = processed.Where(o => o.IsDeleted && !newObjects.Contains(o)).Select(o => o.Key).ToList();
                Source.Commit(saved, removed, links);
                foreach (var record in saved) snapshots[identity[record.Key]] = CopyValues(record.Values);
                foreach (var obj in processed.Where(o => o.IsDeleted)) { identity.Remove(obj.Key); snapshots.Remove(obj); }
                newObjects.Clear();
                marked.Clear();
                deleted.Clear();
                foreach (var obj in processed.Where(o => !o.IsDeleted)) obj.CallOnSaved();
            }
            finally
            {
                savingObjects.Clear();
                committing = false;
            }
            return true;
        }

        void CollectLinkChanges(PersistentBase obj, Dictionary<string, object> values, List<LinkChange> links)
        {
            var snapshot = Snapshot(obj);
            foreach (var member in obj.ClassInfo.AssociationListProperties.Where(m => m.IsManyToMany))
            {
                var now = values.TryGetValue(member.Name, out var v) ? (List<Guid>)v : new List<Guid>();
                var before = snapshot != null && snapshot.TryGetValue(member.Name, out var b) && b is List<Guid> l ? l : new List<Guid>();
                var other = member.GetAssociatedMember();
                foreach (var key in now.Except(before)) links.Add(new LinkChange { Target = key, TargetType = other.Owner.ClassType, Member = other.Name, Other = obj.Key, Add = true });
                foreach (var key in before.Except(now)) links.Add(new LinkChange { Target = key, TargetType = other.Owner.ClassType, Member = other.Name, Other = obj.Key, Add = false });
            }
        }

        public void CommitTransaction() => CommitChanges();
        /// <summary>
        /// Does nothing in this stub, whereas XPO starts an explicit transaction; changes here are
        /// tracked whether or not it was called.
        /// </summary>
        public void BeginTransaction() { }
        public void RollbackTransaction() => Rollback();

        public void Rollback()
        {
            foreach (var obj in newObjects.ToList()) identity.Remove(obj.Key);
            newObjects.Clear();
            foreach (var obj in deleted) obj.MarkDeleted(false);
            deleted.Clear();
            marked.Clear();
            foreach (var obj in identity.Values.ToList()) Reload(obj);
        }

        public void Reload(object obj)
        {
            if (!(obj is PersistentBase p) || newObjects.Contains(p)) return;
            var record = Source.Get(p.Key);
            if (record == null) return;
            p.ClearCollections();
            marked.Remove(p);
            ApplyLoaded(p, record);
        }

        public void DropIdentityMap()
        {
            identity.Clear();
            snapshots.Clear();
        }

        /// <summary>
        /// Only sets the flag: the identity map and pending changes stay, and the session can still
        /// be used; XPO releases the session's resources, and a disposed session can't be used.
        /// </summary>
        public void Dispose() { IsDisposed = true; }

        /// <summary>A parent session seen as the source of a nested unit of work.</summary>
        sealed class ParentSource : IObjectSource
        {
            readonly Session parent;
            public ParentSource(Session parent) { this.parent = parent; }

            ObjectRecord ToRecord(PersistentBase obj) => new ObjectRecord
            {
                Type = obj.GetType(), Key = obj.Key, Deleted = obj.IsDeleted,
                Values = parent.ReadValues(obj, parent.Snapshot(obj))
            };

            public IEnumerable<ObjectRecord> Query(Type type, bool selectDeleted) =>
                parent.GetObjects(type, null, selectDeleted).Select(ToRecord).ToList();

            public ObjectRecord Get(Guid key) =>
                parent.GetObjectByKey(typeof(PersistentBase), key) is PersistentBase obj ? ToRecord(obj) : null;

            public void Commit(IList<ObjectRecord> saved, IList<Guid> deleted, IList<LinkChange> links)
            {
                // New objects are all made first, so that references between them are found.
                foreach (var record in saved.Where(r => parent.GetObjectByKey(r.Type, r.Key) == null))
                {
                    parent.constructingForLoad = true;
                    var created = Construct(record.Type, parent);
                    parent.constructingForLoad = false;
                    created.Key = record.Key;
                    parent.RegisterNew(created);
                }
                foreach (var record in saved)
                {
                    var obj = (PersistentBase)parent.GetObjectByKey(record.Type, record.Key);
                    if (!record.Deleted && obj.IsDeleted) parent.Revive(obj);
                    foreach (var member in obj.ClassInfo.PersistentProperties)
                        if (!member.IsReadOnly && !member.IsKey && record.Values.TryGetValue(member.Name, out var value))
                            member.SetValue(obj, parent.FromStorage(member, value));
                    foreach (var member in obj.ClassInfo.AssociationListProperties.Where(m => m.IsManyToMany))
                        if (record.Values.TryGetValue(member.Name, out var keys))
                            obj.GetCollectionByMember(member).InternalSetKeys((List<Guid>)keys);
                    parent.marked.Add(obj);
                }
                foreach (var key in deleted)
                    if (parent.GetObjectByKey(typeof(PersistentBase), key) is PersistentBase obj) parent.Delete(obj);
                foreach (var link in links)
                {
                    if (!(parent.GetObjectByKey(link.TargetType, link.Target) is PersistentBase target)) continue;
                    var other = parent.GetObjectByKey(typeof(PersistentBase), link.Other) as PersistentBase;
                    var collection = target.GetCollectionByMember(target.ClassInfo.GetMember(link.Member));
                    if (link.Add && other != null) collection.InternalAdd(other); else if (other != null) collection.InternalRemove(other);
                    parent.marked.Add(target);
                }
            }
        }
    }

    public class UnitOfWork : Session
    {
        public UnitOfWork() { }
        public UnitOfWork(IDataLayer layer) : base(layer) { }
        internal UnitOfWork(Session parent) : base(parent) { }
    }

    public class NestedUnitOfWork : UnitOfWork
    {
        public NestedUnitOfWork(Session parent) : base(parent) { }
    }
}

// Stand-in for the framework: the in-memory store behind a data layer, kept in the file that the
// connection string names (if any), rewritten on each commit and read back at start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Persistent.Base;

namespace DevExpress.Xpo
{
    internal sealed class ObjectRecord
    {
        public Type Type;
        public Guid Key;
        public bool Deleted;
        public Dictionary<string, object> Values = new Dictionary<string, object>();

        public ObjectRecord Copy() => new ObjectRecord { Type = Type, Key = Key, Deleted = Deleted, Values = Session.CopyValues(Values) };
    }

    /// <summary>Where a session loads its objects from and commits them to: the store, or a parent session.</summary>
    internal interface IObjectSource
    {
        IEnumerable<ObjectRecord> Query(Type type, bool selectDeleted);
        ObjectRecord Get(Guid key);
        void Commit(IList<ObjectRecord> saved, IList<Guid> deleted, IList<LinkChange> links);
    }

    internal struct LinkChange
    {
        public Guid Target; public Type TargetType; public string Member; public Guid Other; public bool Add;
    }

    internal sealed class DataStore : IObjectSource
    {
        readonly Dictionary<Guid, ObjectRecord> records = new Dictionary<Guid, ObjectRecord>();
        readonly string path;

        public DataStore(string path)
        {
            this.path = path;
            if (path != null && File.Exists(path)) Load(path);
        }

        public IEnumerable<ObjectRecord> Query(Type type, bool selectDeleted)
        {
            lock (records) return records.Values.Where(r => type.IsAssignableFrom(r.Type) && (selectDeleted || !r.Deleted)).Select(r => r.Copy()).ToList();
        }

        public ObjectRecord Get(Guid key)
        {
            lock (records) return records.TryGetValue(key, out var r) ? r.Copy() : null;
        }

        public void Commit(IList<ObjectRecord> saved, IList<Guid> deleted, IList<LinkChange> links)
        {
            lock (records)
            {
                foreach (var r in saved) records[r.Key] = r.Copy();
                foreach (var key in deleted) if (records.TryGetValue(key, out var r)) r.Deleted = true;
                foreach (var link in links)
                {
                    if (!records.TryGetValue(link.Target, out var r)) continue;
                    var list = r.Values.TryGetValue(link.Member, out var v) && v is List<Guid> l ? l : new List<Guid>();
                    list.Remove(link.Other);
                    if (link.Add) list.Add(link.Other);
                    r.Values[link.Member] = list;
                }
                if (path != null) Save();
            }
        }

        /// <summary>Writes the data to a backup file.</summary>
        public void BackupTo(string file)
        {
            lock (records) Write(file);
        }

        /// <summary>Replaces the data by a backup file's.</summary>
        public void RestoreFrom(string file)
        {
            lock (records)
            {
                records.Clear();
                Load(file);
                if (path != null) Save();
            }
        }

        void Save()
        {
            Write(path + ".tmp");
            if (File.Exists(path)) File.Delete(path);
            File.Move(path + ".tmp", path);
        }

        void Write(string file)
        {
            var root = new XElement("Store", records.Values.Select(r => new XElement("Object",
                new XAttribute("Type", r.Type.AssemblyQualifiedName), new XAttribute("Key", r.Key), new XAttribute("Deleted", r.Deleted),
                r.Values.Where(v => v.Value != null).Select(v => Encode(v.Key, v.Value)).Where(e => e != null))));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            root.Save(file);
        }

        void Load(string file)
        {
            foreach (var e in XElement.Load(file).Elements("Object"))
            {
                var type = Type.GetType((string)e.Attribute("Type"), false);
                if (type == null) continue;
                var r = new ObjectRecord { Type = type, Key = (Guid)e.Attribute("Key"), Deleted = (bool)e.Attribute("Deleted") };
                foreach (var v in e.Elements("V")) r.Values[(string)v.Attribute("N")] = Decode(v);
                records[r.Key] = r;
            }
        }

        static XElement Encode(string name, object value)
        {
            string kind, text;
            switch (value)
            {
                case string s: kind = "s"; text = s; break;
                case Guid g: kind = "g"; text = g.ToString(); break;
                case DateTime d: kind = "d"; text = d.Ticks.ToString(CultureInfo.InvariantCulture) + ":" + (int)d.Kind; break;
                case byte[] b: kind = "x"; text = Convert.ToBase64String(b); break;
                case List<Guid> list: kind = "L"; text = string.Join(",", list); break;
                case Enum en: kind = "e"; text = Convert.ToInt64(en).ToString(CultureInfo.InvariantCulture); break;
                case TimeSpan ts: kind = "t"; text = ts.Ticks.ToString(CultureInfo.InvariantCulture); break;
                case IConvertible c: kind = "c"; text = c.ToString(CultureInfo.InvariantCulture); break;
                default: return null;
            }
            return new XElement("V", new XAttribute("N", name), new XAttribute("K", kind), new XAttribute("T", value.GetType().AssemblyQualifiedName), text);
        }

        static object Decode(XElement v)
        {
            string text = v.Value;
            var type = Type.GetType((string)v.Attribute("T"), false);
            switch ((string)v.Attribute("K"))
            {
                case "s": return text;
                case "g": return new Guid(text);
                case "d": var parts = text.Split(':'); return new DateTime(long.Parse(parts[0], CultureInfo.InvariantCulture), (DateTimeKind)int.Parse(parts[1]));
                case "x": return Convert.FromBase64String(text);
                case "L": return text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(t => new Guid(t)).ToList();
                case "e": return type != null ? Enum.ToObject(type, long.Parse(text, CultureInfo.InvariantCulture)) : null;
                case "t": return new TimeSpan(long.Parse(text, CultureInfo.InvariantCulture));
                default: return type != null ? Convert.ChangeType(text, type, CultureInfo.InvariantCulture) : text;
            }
        }
    }
}

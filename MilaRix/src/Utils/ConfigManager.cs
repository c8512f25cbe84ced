/*
 * Holds layered application settings: each registered option has a default, and values loaded from
 * global, computer and user records stored as XML override it. A lookup takes the highest level
 * that is present, up to a given limit. RegisterOption fills a static table that each new instance
 * copies into its per-key, per-level dictionary, so options must be registered before an instance
 * is built. The Load methods find or create the stored record for a level and pass its XML to
 * LoadDifferenceValues, which replaces that level's entries; GetXmlData writes a level back out. A
 * nested converter and descriptor expose the options to property editors, reading values through
 * the indexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using System.ComponentModel;
using MilaRix.Models;
using MilaRix.Enumerations;

namespace MilaRix.Utils {
    
    /// <summary>
    /// The converter supplies one property per option instead of the class's real members, so
    /// editors that honour type converters show the options themselves.
    /// </summary>
    [TypeConverter(typeof(ConfigurationOptionsConverter))]
    public class ConfigManager
    {
        #region Nested type: ConfigurationOptionsConverter

        private class ConfigurationOptionsConverter : ExpandableObjectConverter
        {
            /// <summary>
            /// Builds one descriptor per MetaProp in this instance's Properties list, carrying its
            /// name, value type, global-only flag as the read-only state, and attributes.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                PropertyDescriptor[] properties =
                ((ConfigManager) value).Properties.Select(prop => new ConfigurationOptionsDescriptor(prop.Name, prop.Type, prop.GlobalOnly,prop.Attributes)).ToArray();
                return new PropertyDescriptorCollection(properties);
            }
        }

        #endregion

        #region Nested type: ConfigurationOptionsDescriptor

        /// <summary>
        /// Values are read through the manager's indexer, so each property shows the option as
        /// resolved up to User level, or as held in the flattened snapshot.
        /// </summary>
        private class ConfigurationOptionsDescriptor : PropertyDescriptor
        {
            private readonly Type type;
            private readonly bool globalOnly;

            public ConfigurationOptionsDescriptor(string name, Type type, bool globalonly, Attribute[] attributes)
                : base(name, attributes)
            {
                this.type = type;
                globalOnly = globalonly;
            }

            public override Type PropertyType {
                get { return type; }
            }

            public override object GetValue(object component)
            {
                return ((ConfigManager) component)[Name];
            }

            public override void SetValue(object component, object value)
            {
            }

            /// <summary>
            /// Only options whose resolved value is non-null count as set for serialization.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return GetValue(component) != null;
            }

            public override bool CanResetValue(object component)
            {
                return true;
            }

            public override void ResetValue(object component)
            {
                SetValue(component, null);
            }

            public override bool IsReadOnly {
                get { return globalOnly; }
            }

            public override Type ComponentType {
                get { return typeof (ConfigManager); }
            }
        }

        #endregion

        /// <summary>
        /// Describes one option for the descriptors; its Type comes from the runtime type of the
        /// registered default.
        /// </summary>
        public class MetaProp
        {
            public MetaProp(string name, Type type, bool globalonly, params System.Attribute[] attributes)
            {
                Name = name;
                Type = type;
                GlobalOnly = globalonly;
                // A null array, as both constructors pass, leaves Attributes null; otherwise the
                // array is copied, so the caller's later changes to it do not reach this object.
                if (attributes != null) {
                    Attributes = new Attribute[attributes.Length];
                    attributes.CopyTo(Attributes, 0);
                }
            }

            public string Name {
                get; private set;
            }

            public Type Type {
                get; private set;
            }

            public Attribute[] Attributes {
                get; private set;
            }

            public bool GlobalOnly {
                get; private set;
            }
        }
        #region Private Fields
        /// <summary>
        /// Snapshot of every option resolved at User level, built by FlattenConfigFile; while it is
        /// non-null, GetOption answers from it alone and ignores both its level argument and later
        /// changes to values.
        /// </summary>
        private Dictionary<string, object> flatDictionary;
        /// <summary>
        /// Per option key, the value held at each configuration level; the Default entry is seeded
        /// from the registered default, and other levels come from SetOption or
        /// LoadDifferenceValues.
        /// </summary>
        private readonly Dictionary<string, Dictionary<ConfigurationLevel, ConfigOption>> values = new Dictionary<string, Dictionary<ConfigurationLevel, ConfigOption>>();
        #endregion
        #region Instance Stuff   
        /// <summary>
        /// Lists the options known at construction; FlattenConfigFile and GetXmlData walk only this
        /// list, so options registered later are neither flattened nor saved by this instance.
        /// </summary>
        internal readonly List<MetaProp> Properties = new List<MetaProp>();
        /// <summary>
        /// Copies each registered option into values under Default and records its metadata; a
        /// registered default must be non-null because its runtime type becomes the property type.
        /// </summary>
        public ConfigManager()
        {
            foreach (var item in registeredvalues)
            {
                values.Add(item.Key, new Dictionary<ConfigurationLevel, ConfigOption>());
                values[item.Key].Add(ConfigurationLevel.Default, new ConfigOption() {Object = item.Value.Object, GlobalOnly = item.Value.GlobalOnly});
                MetaProp prop = new MetaProp(item.Key, item.Value.Object.GetType(), item.Value.GlobalOnly, null);
                            Properties.Add(prop);
            }
        }
        /// <summary>
        /// With editglobal true, every option is marked not global-only in both its Default entry
        /// and its MetaProp, so no descriptor reports read-only; with false it matches the
        /// parameterless constructor.
        /// </summary>
        public ConfigManager(Boolean editglobal)
        {
            foreach (var item in registeredvalues)
            {
                values.Add(item.Key, new Dictionary<ConfigurationLevel, ConfigOption>());
                values[item.Key].Add(ConfigurationLevel.Default, new ConfigOption() { Object = item.Value.Object, GlobalOnly = !(editglobal) && item.Value.GlobalOnly });
                MetaProp prop = new MetaProp(item.Key, item.Value.Object.GetType(), !(editglobal) && item.Value.GlobalOnly, null);
                Properties.Add(prop);
            }
        }

        public object this[string key]
        {
            get { 
                // GetOption treats User as the highest level, so it returns the value at User or
                // at the nearest lower-numbered level that has one.
                return GetOption(key, ConfigurationLevel.User);
                }
        }
        #endregion
        #region Static Stuff
        static Dictionary<string, ConfigOption> registeredvalues = new Dictionary<string, ConfigOption>();
        /// <summary>
        /// The table is shared by all instances and only ever grows; a second registration of the
        /// same key is ignored, so the first default and global-only flag are kept.
        /// </summary>
        public static void RegisterOption(string key, object defaultvalue, bool globalonly)
        {
            if (!registeredvalues.ContainsKey(key))
            {
                registeredvalues.Add(key,new ConfigOption(){Object=defaultvalue,GlobalOnly=globalonly});
            }
        }
        #endregion
        public void FlattenConfigFile()
        {
            // The old snapshot must go first because GetOption answers from it while it exists;
            // clearing it makes each call below resolve from the layered values. Call this again
            // after loading or setting options, or the snapshot keeps the old values.
            if (flatDictionary != null)
            {
                flatDictionary.Clear();
                flatDictionary = null;
            }
            var tempdic = new Dictionary<string, object>();
            foreach (var item in Properties)
            {
                tempdic.Add(item.Name, GetOption(item.Name, ConfigurationLevel.User));
            }
            flatDictionary = tempdic;
        }
        #region Configuration
        /// <summary>
        /// Walks levels by integer value from highestlevel down to 0 and returns the first one set;
        /// with entries at levels 0 and 2 and highestlevel 3, the level-2 value wins. A key
        /// registered after construction falls back to its registered default, and an unknown key
        /// throws. With a snapshot present, a key missing from it throws KeyNotFoundException.
        /// </summary>
        public object GetOption(string key,ConfigurationLevel highestlevel)
        {
            if (flatDictionary != null)
                return flatDictionary[key];
            Dictionary<ConfigurationLevel, ConfigOption> options; values.TryGetValue(key, out options);
            if (options != null)
            {
                for (Int32 i = (Int32)highestlevel; i >= 0; i--)
                {
                    if (options.ContainsKey((ConfigurationLevel)i))
                        return options[((ConfigurationLevel)i)].Object;
                }
            }
            else if (registeredvalues.ContainsKey(key))
                return registeredvalues[key].Object;
            throw new InvalidOperationException(String.Format("There is no key with the name {0} in the dictionary", key));
        }
       
        public void SetOption(string key, object value, ConfigurationLevel level, bool priority)
        {
            // Keys this instance does not know are ignored without error.
            if (!values.ContainsKey(key))
                return;
            Dictionary<ConfigurationLevel, ConfigOption> options = values[key];

            if (value != null)
            {
                if (!options.ContainsKey(level))
                {
                    // A new entry is global-only when the option was registered global-only and
                    // the level is not Global, so the flag is set on lower-level copies but never
                    // on the Global entry.
                    options.Add(level,new ConfigOption(){Object=value,Priority=priority,GlobalOnly=registeredvalues[key].GlobalOnly && level != ConfigurationLevel.Global});
                }

                // An existing entry keeps its GlobalOnly flag; only its value and priority are
                // replaced.
                options[level].Object = value;
                options[level].Priority = priority;
            }
            else
            {
                // A null value deletes the entry, so lookups fall through to the next lower level
                // that has one.
                options.Remove(level);
            }
        }

        public bool IsOptionDefined(string key, ConfigurationLevel level)
        {
            Dictionary<ConfigurationLevel, ConfigOption> options; values.TryGetValue(key, out options);
            if (options != null)
            {
                return options.ContainsKey(level);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Scans levels 3 down to 0 and returns the highest one whose entry is flagged priority, or
        /// null when none is.
        /// </summary>
        public ConfigurationLevel? IsOptionPriority(string key, ConfigurationLevel level)
        {
            Dictionary<ConfigurationLevel, ConfigOption> options;
            values.TryGetValue(key, out options);
            if (options != null)
            {
                for (Int32 i = 3; i >= 0; i--)
                {
                    if (options.ContainsKey((ConfigurationLevel)i) && options[((ConfigurationLevel)i)].Priority == true)
                        return (ConfigurationLevel)i;
                }
            }
            return null;
        }
        /// <summary>
        /// Each key's entry at this level is removed first, so a load replaces the level rather
        /// than merging, and null or empty XML simply clears it. Every add element under
        /// appSettings must carry key, value, type and priority attributes; the value text is
        /// converted to the named type by GetObjectFromString.
        /// </summary>
        public void LoadDifferenceValues(string xmldata, ConfigurationLevel level)
        {
            foreach (var item in values.Values)
            {
                if (item.ContainsKey(level))
                {
                    item.Remove(level);
                }
            }
            if (String.IsNullOrEmpty(xmldata))
                return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmldata);
            XmlNode node = doc.SelectSingleNode("appSettings");
            foreach (XmlNode item in node.ChildNodes)
            {
                String key = item.Attributes["key"].Value;
                String value = item.Attributes["value"].Value;
                Type type = ReflectionHelper.GetType(item.Attributes["type"].Value);
                Boolean priority = Convert.ToBoolean(item.Attributes["priority"].Value);
                // The target level was just cleared, so this sees only priority flags from levels
                // loaded earlier. If Global marked an option priority, a later User entry for it
                // is skipped unless it is flagged priority too, so load order decides which pinned
                // value survives.
                Boolean isappsettingspriority = IsOptionPriority(key, level) != null;
                if (!isappsettingspriority || priority)
                    SetOption(key,GetObjectFromString(value,type),level,priority);
            }
        }
        /// <summary>
        /// Does nothing when the level has no entry; otherwise rewrites the same value with the new
        /// flag through SetOption.
        /// </summary>
        public void SetPriority(string name, ConfigurationLevel level, bool priority)
        {
            if (!IsOptionDefined(name,level))
            {
                return;
            }
            SetOption(name, values[name][level].Object, level, priority);
        }
        /// <summary>
        /// Produces the appSettings layout that LoadDifferenceValues reads: one add element per
        /// option set at this level whose value text is non-empty. The type attribute holds the
        /// full type name. It returns null when nothing was added, detected by the document still
        /// matching the empty template.
        /// </summary>
        public string GetXmlData(ConfigurationLevel level)
        {
            const string xmldata = "<appSettings></appSettings>";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmldata);
            XmlNode node = doc.SelectSingleNode("appSettings");
            foreach (MetaProp item in Properties)
            {
                Dictionary<ConfigurationLevel, ConfigOption> val = values[item.Name];
                if (val.ContainsKey(level) )
                {
                    if (!String.IsNullOrEmpty(Convert.ToString(val[level].Object)))
                    {
                            XmlNode newnode = doc.CreateNode(XmlNodeType.Element, "add", doc.NamespaceURI);
                            newnode.Attributes.Append(doc.CreateAttribute("key"));
                            newnode.Attributes.Append(doc.CreateAttribute("value"));
                            newnode.Attributes.Append(doc.CreateAttribute("priority"));
                            newnode.Attributes.Append(doc.CreateAttribute("globalonly"));
                            newnode.Attributes.Append(doc.CreateAttribute("type"));
                            newnode.Attributes["key"].Value = item.Name;
                            newnode.Attributes["value"].Value = GetObjectStringValue(val[level].Object);
                            newnode.Attributes["priority"].Value = val[level].Priority.ToString();
                            newnode.Attributes["globalonly"].Value = val[level].GlobalOnly.ToString();
                            newnode.Attributes["type"].Value = item.Type.ToString();
                            node.AppendChild(newnode);
                    }
                }
            }
            if (doc.InnerXml != xmldata)
            {
                return doc.InnerXml;
            }
            return null;
        }
        /// <summary>
        /// Dates use a fixed month-name pattern and enums are written as numbers; unboxing to Int32
        /// only works for int-based enums. GetXmlData never passes null here, because it skips
        /// values whose text is empty.
        /// </summary>
        public string GetObjectStringValue(object obj)
        {
            if (obj is DateTime)
            {
                return ((DateTime)obj).ToString("MMM dd, yyyy HH:mm:ss");
            }
            else if (obj is Enum)
            {
                return Convert.ToString((Int32)(obj));
            }
            else
            {
                return obj.ToString();
            }
        }
        /// <summary>
        /// Enum.Parse accepts the numeric text written by GetObjectStringValue, so an enum stored
        /// as "2" comes back as the member with value 2. Other types go through Convert.ChangeType,
        /// which uses the current culture and throws on text it cannot convert.
        /// </summary>
        public object GetObjectFromString(string obj, Type t)
        {
            if (typeof(Enum).IsAssignableFrom(t))
            {
                return Enum.Parse(t, obj);
            }
            else
            {
                return Convert.ChangeType(obj, t);
            }
        }
        #endregion
        #region Loading

        public void LoadGlobalConfiguration(IObjectSpace space)
        {
            // A missing Global record is created and saved empty, so its null XML just clears the
            // Global level; no commit happens here, so the caller decides when a new record is
            // committed.
            ConfigurationOptionsPersistent newrecord = space.FindObject<ConfigurationOptionsPersistent>(new BinaryOperator("Level", ConfigurationLevel.Global));
            if (newrecord == null)
            {
                newrecord = space.CreateObject<ConfigurationOptionsPersistent>();
                newrecord.Level = ConfigurationLevel.Global;
                newrecord.Save();
            }
            LoadDifferenceValues(newrecord.XmlData, ConfigurationLevel.Global);
        }

        public void LoadComputerConfig(IObjectSpace space,String computername)
        {
                // The name is lowercased both when stored and when searched, so matching ignores
                // case.
                ConfigurationOptionsPersistent newrecord = space.FindObject<ConfigurationOptionsPersistent>(new BinaryOperator("ComputerName", computername.ToLower()));
                if (newrecord == null)
                {
                    newrecord = space.CreateObject<ConfigurationOptionsPersistent>();
                    newrecord.Level = ConfigurationLevel.Computer;
                    newrecord.ComputerName = computername.ToLower();
                    newrecord.Save();
                }
                LoadDifferenceValues(newrecord.XmlData, ConfigurationLevel.Computer);

        }

        public void LoadUserConfig(IObjectSpace space, Object userid)
        {
            // Returning early leaves any User-level values from an earlier load in place;
            // otherwise the record is matched on the id's string form.
            if (userid == null)
            {
                return;
            }
            ConfigurationOptionsPersistent newrecord = space.FindObject<ConfigurationOptionsPersistent>(new BinaryOperator("UserID",userid.ToString()));
            if (newrecord == null)
            {
                newrecord = space.CreateObject<ConfigurationOptionsPersistent>();
                newrecord.Level = ConfigurationLevel.User;
                newrecord.UserID = userid.ToString();
                newrecord.Save();
            }
            LoadDifferenceValues(newrecord.XmlData, ConfigurationLevel.User);
            
        }
        /// <summary>
        /// Ensures that each object of the security user type has a User-level record, matched on
        /// the string form of the key property named in the application model. Missing records are
        /// created and all are committed together at the end; nothing happens when no user type is
        /// set.
        /// </summary>
        public void CreateConfigForAllUsers(XafApplication Application)
        {
            if (SecuritySystem.UserType==null)
            {
                return;
            }
            using (var space = Application.CreateObjectSpace())
            {
                var users = space.GetObjects<ConfigurationOptionsPersistent>(new BinaryOperator("Level", ConfigurationLevel.User));
                var actualusers = space.CreateCollection(SecuritySystem.UserType);
                foreach (var item in actualusers)
                {
                    var key = ReflectionHelper.GetMemberValue(item, Application.Model.BOModel.GetClass(item.GetType()).KeyProperty);
                    ConfigurationOptionsPersistent user = users.FirstOrDefault(c => c.UserID == key.ToString());
                    if (user == null)
                    {
                        user = space.CreateObject<ConfigurationOptionsPersistent>();
                        user.UserID = key.ToString();
                        user.Level = ConfigurationLevel.User;
                        user.Save();
                    }
                }
                space.CommitChanges();
            }
        }
        #endregion
    }

    /// <summary>
    /// One value at one level; Priority lets it block non-priority entries during
    /// LoadDifferenceValues, and GlobalOnly is written to saved XML.
    /// </summary>
    class ConfigOption
    {
        public Boolean GlobalOnly { get; set; }

        public Boolean Priority { get; set; }

        public object Object { get; set; }
    }
}

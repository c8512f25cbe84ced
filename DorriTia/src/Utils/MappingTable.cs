using System.Collections.Generic;

namespace DorriTia.Utils
{
    /// <summary>
    /// The keys of restored objects: each old key from the backup against the key it got now.
    /// </summary>
    public class MappingTable
    {
        private readonly Dictionary<string, string> table = new Dictionary<string, string>();

        public IEnumerable<KeyValuePair<string, string>> LookupTable
        {
            get { return table; }
        }

        public void AddItem(string oldKey, string newKey)
        {
            table.Add(oldKey, newKey);
        }

        public bool ContainsKey(string oldKey)
        {
            return oldKey != null && table.ContainsKey(oldKey);
        }

        public string FindItem(string oldKey)
        {
            return table[oldKey];
        }

        /// <summary>
        /// Null when the old key was not restored.
        /// </summary>
        public string TryFindItem(string oldKey)
        {
            string newKey;
            return oldKey != null && table.TryGetValue(oldKey, out newKey) ? newKey : null;
        }
    }
}

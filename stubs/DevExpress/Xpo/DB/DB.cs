// Stand-in for the framework: database-side helper types that the program names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpo.DB
{
    public enum SortingDirection { Ascending, Descending }
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }

    public class SelectStatementResultRow
    {
        public SelectStatementResultRow(object[] values) { Values = values; }
        public object[] Values { get; }
    }

    public class SelectStatementResult
    {
        public SelectStatementResult(params SelectStatementResultRow[] rows) { Rows = rows; }
        public SelectStatementResultRow[] Rows { get; }
    }

    public class SelectedData
    {
        public SelectedData(params SelectStatementResult[] results) { ResultSet = results; }
        public SelectStatementResult[] ResultSet { get; }
    }

    /// <summary>
    /// These providers are empty classes in this stub, unlike XPO's, which connect a data layer to
    /// a SQL Server or Access database.
    /// </summary>
    public class MSSqlConnectionProvider { }
    public class AccessConnectionProvider { }
}

namespace DevExpress.Xpo.DB.Helpers
{
    public class ConnectionStringParser
    {
        readonly Dictionary<string, string> parts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ConnectionStringParser(string connectionString)
        {
            foreach (var part in connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) parts[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
        }

        public string GetPartByName(string partName) => parts.TryGetValue(partName, out var value) ? value : string.Empty;
    }
}

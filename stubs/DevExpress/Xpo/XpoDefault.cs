// Stand-in for the framework: default data layer and session, and the data layer over the store.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public interface IDataLayer
    {
        IDbConnection Connection { get; }
        XPDictionary Dictionary { get; }
    }

    /// <summary>A data layer over one in-memory store; its connection answers to the kind of database named. A SQL Server
    /// database is served by the store itself, kept in the file named after the database in the folder that the
    /// application domain's DataDirectory names.</summary>
    public class SimpleDataLayer : IDataLayer
    {
        internal readonly DataStore Store;

        public SimpleDataLayer(string connectionString)
        {
            var parser = new ConnectionStringParser(connectionString ?? "");
            var provider = parser.GetPartByName("XpoProvider");
            string file = provider.Equals("InMemoryDataStore", StringComparison.OrdinalIgnoreCase) ? parser.GetPartByName("Data Source") : "";
            Connection = CreateConnection(connectionString ?? "", provider, parser);
            if (Connection is System.Data.SqlClient.SqlConnection && Connection.Database.Length > 0)
                file = Path.Combine(AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory, Connection.Database + ".xml");
            Store = new DataStore(file.Length > 0 ? file : null);
        }

        static IDbConnection CreateConnection(string connectionString, string provider, ConnectionStringParser parser)
        {
            if (provider.Length == 0 && parser.GetPartByName("Provider").Length > 0) return new System.Data.OleDb.OleDbConnection(connectionString);
            if (provider.Length == 0 && (parser.GetPartByName("initial catalog").Length > 0 || parser.GetPartByName("database").Length > 0))
                return new System.Data.SqlClient.SqlConnection(connectionString);
            return new StoreConnection(connectionString, parser);
        }

        public IDbConnection Connection { get; }
        public XPDictionary Dictionary { get; } = new XPDictionary();
    }

    /// <summary>The connection of the in-memory store or of a database kind that has no client here: it only names its database.</summary>
    sealed class StoreConnection : IDbConnection
    {
        public StoreConnection(string connectionString, ConnectionStringParser parser)
        {
            ConnectionString = connectionString;
            Database = parser.GetPartByName("database");
        }
        public string ConnectionString { get; set; }
        public int ConnectionTimeout => 15;
        public string Database { get; }
        public ConnectionState State => ConnectionState.Closed;
        public IDbTransaction BeginTransaction() => throw new NotSupportedException();
        public IDbTransaction BeginTransaction(IsolationLevel il) => throw new NotSupportedException();
        public void ChangeDatabase(string databaseName) => throw new NotSupportedException();
        public void Close() { }
        public IDbCommand CreateCommand() => throw new NotSupportedException();
        public void Open() { }
        public void Dispose() { }
    }

    public static class XpoDefault
    {
        static Session session;

        public static string ConnectionString { get; set; }
        public static IDataLayer DataLayer { get; set; }

        public static Session Session
        {
            get => session ?? (session = new Session());
            set => session = value;
        }

        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption) => new SimpleDataLayer(connectionString);
        public static IDataLayer GetDataLayer(string connectionString, XPDictionary dictionary, AutoCreateOption autoCreateOption) => new SimpleDataLayer(connectionString);
        public static Guid NewGuid() => Guid.NewGuid();
    }
}

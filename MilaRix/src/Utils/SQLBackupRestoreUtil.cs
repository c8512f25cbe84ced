/*
 * Runs BACKUP DATABASE and RESTORE DATABASE as SQL commands through an XPO unit of work opened on
 * the given connection, with the database name read from that connection string. Each method opens
 * its own data layer and unit of work and disposes the unit of work when the command ends. Both
 * return true once the command has run; a failing command throws instead.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Xpo.DB.Helpers;

namespace MilaRix.Utils
{
    /// <summary>
    /// Backs up and restores a SQL Server database with BACKUP and RESTORE run by the server
    /// itself, so the path is a path on the server.
    /// </summary>
    public class SQLBackupRestoreUtil : IDBBackupRestoreUtil
    {
        public bool BackupDB(String connectionstring, ref String path, string backuputilpath)
        {
            string database = GetDatabaseName(connectionstring);
            // Appends a file name made of the current time, as a file time, and the database name,
            // then collapses doubled backslashes. For example, D:\Backups\ with database Sales
            // becomes D:\Backups\<filetime>_Sales.bak, and the caller gets that full path back
            // through ref.
            path += string.Format(@"\{0}_{1}.bak", DateTime.Now.ToFileTimeUtc(), database);
            path = path.Replace(@"\\", @"\");
            using (UnitOfWork uow = new UnitOfWork(XpoDefault.GetDataLayer(ConnectionStringHelper.GetConnectionString(connectionstring), DevExpress.Xpo.DB.AutoCreateOption.SchemaAlreadyExists)))
            {
                // WITH INIT overwrites any backup sets already in the file.
                uow.ExecuteNonQuery("BACKUP DATABASE @database TO DISK = @path WITH INIT", new[] { "database", "path" }, new object[] { database, path });
            }
            return true;
        }

        public bool RestoreDB(String connectionstring, string path, XafApplication app)
        {
            string database = GetDatabaseName(connectionstring);
            using (UnitOfWork uow = new UnitOfWork(XpoDefault.GetDataLayer(ConnectionStringHelper.GetConnectionString(connectionstring), DevExpress.Xpo.DB.AutoCreateOption.SchemaAlreadyExists)))
            {
                // Switches to master first, because a database can't be restored while the
                // connection is using it. WITH REPLACE lets the restore overwrite the existing
                // database.
                uow.ExecuteNonQuery("USE master; RESTORE DATABASE @database FROM DISK = @path WITH REPLACE", new[] { "database", "path" }, new object[] { database, path });
            }
            return true;
        }

        private static string GetDatabaseName(string connectionstring)
        {
            ConnectionStringParser parser = new ConnectionStringParser(ConnectionStringHelper.GetConnectionString(connectionstring));
            string database = parser.GetPartByName("initial catalog");
            // Initial Catalog is read first; Database is read only when that is empty.
            return String.IsNullOrEmpty(database) ? parser.GetPartByName("database") : database;
        }
    }
}

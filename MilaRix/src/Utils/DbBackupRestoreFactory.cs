/*
 * Chooses and runs a backup helper for the database behind a connection string. The factory
 * decodes the string, sets it as XPO's default, opens a unit of work to inspect the connection
 * type and picks a helper from it. The Access helper only reports the database file path, and the
 * MySQL helper streams a dump tool's output into a file.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;



namespace MilaRix.Utils
{
    public class DBBackupRestoreFactory
    {
        public static IDBBackupRestoreUtil GetBackupUtil(string connectionstring)
        {
            // This changes the process-wide XPO default that the parameterless UnitOfWork below
            // connects with, and it stays set afterwards. Any connection other than SQL Server or
            // an ACE/JET OLE DB provider yields null.
            DevExpress.Xpo.XpoDefault.ConnectionString = MilaRix.Utils.ConnectionStringHelper.GetConnectionString(connectionstring);
            using (DevExpress.Xpo.UnitOfWork uow = new DevExpress.Xpo.UnitOfWork())
            {
                System.Data.IDbConnection conn = uow.DataLayer.Connection;
                if (conn is System.Data.SqlClient.SqlConnection)
                {
                    return new SQLBackupRestoreUtil();
                }
                else if (conn is System.Data.OleDb.OleDbConnection)
                {
                    if ((conn as System.Data.OleDb.OleDbConnection).Provider.ToUpper().StartsWith("MICROSOFT.ACE") || (conn as System.Data.OleDb.OleDbConnection).Provider.ToUpper().StartsWith("MICROSOFT.JET"))
                    {
                        return new AccessBackupRestoreUtil();
                    }
                }
            }
            return null;
        }


 
    }
    public class AccessBackupRestoreUtil : IDBBackupRestoreUtil
    {
        /// <summary>
        /// No copy is made; path receives the data source file. For
        /// Provider=Microsoft.ACE.OLEDB.12.0;Data Source=db\app.accdb; the text after Source= is
        /// cut at the first ;, giving db\app.accdb. A string without Source= throws, since IndexOf
        /// returns -1.
        /// </summary>
        public bool BackupDB(String connectionstring, ref String path, string backuputilpath)
        {
            string source = ConnectionStringHelper.GetConnectionString(connectionstring);
            source = source.Substring(source.IndexOf("Source="));
            source = source.Replace("Source=", "");
            if (source.IndexOf(';') >= 0)
                source = source.Substring(0, source.IndexOf(';'));
            path = source;
            return true;
        }

        public bool RestoreDB(String connectionstring, string path, DevExpress.ExpressApp.XafApplication app)
        {
            return false;
        }
    }
    public class MySQLBackupRestoreUtil : IDBBackupRestoreUtil
    {
        public bool BackupDB(String connectionstring, ref String path, string backuputilpath)
        {

            IDataLayer dl = XpoDefault.GetDataLayer(connectionstring, null, DevExpress.Xpo.DB.AutoCreateOption.SchemaAlreadyExists);
            ConnectionStringParser helper = new DevExpress.Xpo.DB.Helpers.ConnectionStringParser(connectionstring);
            String user = helper.GetPartByName("User Id");
            String password = helper.GetPartByName("Password");
            // path is treated as a folder, and a file named from the current UTC file time and the
            // database name is appended; doubled backslashes are then collapsed, so backups\ plus
            // \123_shop.sql becomes backups\123_shop.sql.
            path += string.Format(@"\{0}_{1}.sql", DateTime.Now.ToFileTimeUtc(), dl.Connection.Database);
            path = path.Replace(@"\\", @"\");
            System.Diagnostics.ProcessStartInfo i = new System.Diagnostics.ProcessStartInfo(backuputilpath);
            i.Arguments = string.Format("-u {0} -p{1} {2}", QuoteArgument(user), QuoteArgument(password), QuoteArgument(dl.Connection.Database), path);
            i.CreateNoWindow = true;

            i.UseShellExecute = false;
            i.RedirectStandardOutput = true;
            i.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            using (var sw = new StreamWriter(path))
            {
                p.StartInfo = i;
                p.Start();
                // ReadToEnd blocks until the process closes its output, so the loop normally runs
                // once, and the read after it catches anything left; success means exit code 0.
                while (!p.HasExited)
                {
                    sw.Write(p.StandardOutput.ReadToEnd());
                    sw.Flush();
                }
                sw.Write(p.StandardOutput.ReadToEnd());
                sw.Flush();
            }
            int retValue = p.ExitCode;
            p.Close();
            p.Dispose();
            return retValue == 0;
        }

        /// <summary>
        /// Applies Windows command-line quoting: backslashes before a quote are doubled plus one,
        /// trailing backslashes are doubled before the closing quote, and others pass through. a\"b
        /// becomes "a\\\"b", and null becomes a pair of quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value ?? String.Empty)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                    builder.Append('\\', backslashes * 2 + 1);
                else
                    builder.Append('\\', backslashes);
                builder.Append(ch);
                backslashes = 0;
            }
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        public bool RestoreDB(String connectionstring, string path, DevExpress.ExpressApp.XafApplication app)
        {
            return false;
        }
    
    }

}

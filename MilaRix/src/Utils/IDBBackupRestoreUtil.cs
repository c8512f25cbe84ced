/*
 * Backs up and restores a database from its connection string; BackupDB may change the path it is
 * given, since that parameter is passed by reference.
 */
using System;

namespace MilaRix.Utils
{
    public interface IDBBackupRestoreUtil
    {
        bool BackupDB(String connectionstring, ref String path, string backuputilpath);

        bool RestoreDB(String connectionstring, string path, DevExpress.ExpressApp.XafApplication app);
    }
}

/*
 * Contract for a per-property handler that writes a property's value out to a string, and later
 * reads it back from a name-to-value map into a restored object.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using System.Reflection;
using DorriTia.Utils;

namespace DorriTia.PropertyHandlers
{
    interface IBackupRestorePropertyHandler
    {
        string BackupObject(PropertyInfo info, object obj, string binarydatapath);
        void RestoreObject(PropertyInfo info, Dictionary<string, string> values, object restored, string binaryDataPath);
    }
}

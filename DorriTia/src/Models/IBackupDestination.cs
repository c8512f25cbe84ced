/*
 * Contract for a backup destination: a read-only object id, a name, a server backup location with
 * a separate mapping string, and the path of a backup utility program.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Utils;
using System.Windows.Forms;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base;

namespace DorriTia.Models
{
    public interface IBackupDestination
    {
        Guid Oid { get; }
        string Name { get; set; }
        string ServerBackupLocation { get; set; }
        string ServerBackupLocationMap { get; set; }
        string BackupUtilityProgramPath { get; set; }
    }
}

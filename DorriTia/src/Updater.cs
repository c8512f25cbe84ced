/*
 * Runs after each schema update and makes sure a BackupDestination with the fixed backup service
 * address exists. When no record has that address, it creates and saves one with a display name.
 * Existing records are left untouched, so user edits to them survive later updates.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using MilaRix.Models;
using DevExpress.Data.Filtering;
using DorriTia.Models;

namespace DorriTia
{
  public class Updater : ModuleUpdater {
    public Updater(IObjectSpace objectSpace, Version currentDBVersion) :
      base(objectSpace, currentDBVersion) {
    }
    public override void UpdateDatabaseAfterUpdateSchema() {
      base.UpdateDatabaseAfterUpdateSchema();
      string backupURL = "http://backup.zalsato.com/BackupService.asmx";      
      // The lookup is by Address alone, so changing that record's address makes the next update
      // create another one.
      BackupDestination bd = ObjectSpace.FindObject<BackupDestination>(new BinaryOperator("Address", backupURL));
      if (bd == null)
      {
          bd = ObjectSpace.CreateObject<BackupDestination>();
          bd.Name = "Zalsato Backup Servers";
          bd.Address = backupURL;
          bd.Save();
      }


    }
  }
}

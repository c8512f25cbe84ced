/*
 * Runs after the database schema is updated and makes sure one DuplicateWatcher targets
 * GenericPerson. A watcher still keyed to the Client type name is re-pointed to GenericPerson.
 * Otherwise an existing GenericPerson watcher is looked up, and a new one that watches FirstName
 * and LastName is created only when neither lookup finds one.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using System.Reflection;
using MilaRix.Models;
using MilaRix.Interfaces;
using DevExpress.ExpressApp.Security;

namespace DALMERO.Module.Win
{
    public class Updater : ModuleUpdater
    {
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) : 
            base(objectSpace, currentDBVersion) { }

        public override void UpdateDatabaseAfterUpdateSchema() {
            base.UpdateDatabaseAfterUpdateSchema();
            
            // Watchers are matched on the full type name string stored in ClassType, so moving or
            // renaming the Client class changes what this lookup finds.
            OmegaDuplicateObjectWin.Models.DuplicateWatcher w = ObjectSpace.FindObject<OmegaDuplicateObjectWin.Models.DuplicateWatcher>(new BinaryOperator("ClassType", typeof(DALMERO.Module.Models.Clients.Client).FullName));
            if (w != null)
            {
                // Re-pointing keeps the existing watcher and the properties it already had; none
                // are added on this path.
                w.ClassType = typeof(DALMERO.Module.Models.Clients.GenericPerson).FullName;
                w.Save();
            }
            else
            {
                w = ObjectSpace.FindObject<OmegaDuplicateObjectWin.Models.DuplicateWatcher>(new BinaryOperator("ClassType", typeof(DALMERO.Module.Models.Clients.GenericPerson).FullName));
            }

            // Reached only when no watcher matched either type name. On later runs the second
            // lookup finds the watcher made here, so it is not created twice.
            if (w == null)
            {
                w = ObjectSpace.CreateObject<OmegaDuplicateObjectWin.Models.DuplicateWatcher>();
                w.ClassType = typeof(DALMERO.Module.Models.Clients.GenericPerson).FullName;
                w.AddProperty("FirstName");
                w.AddProperty("LastName");
                w.Save();
            }
        }

    }
}

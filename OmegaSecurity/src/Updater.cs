/*
 * Runs after each schema update and makes sure the default administrator user and role exist,
 * leaving the work to SecurityUpdater.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Updating;
using OmegaSecurity.Utils;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Security.Strategy;

namespace OmegaSecurity {
    public class Updater : ModuleUpdater {
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) 
            : base(objectSpace, currentDBVersion) {
        }
        public override void UpdateDatabaseAfterUpdateSchema() {
            base.UpdateDatabaseAfterUpdateSchema();
            SecurityUpdater.CreateDefaultUsers(ObjectSpace);
        }
    }
}

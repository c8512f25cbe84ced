/*
 * Database updater for the module; after the schema update it only runs the base ModuleUpdater
 * step and seeds no data.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo.DB;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Analysis;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Scheduler;
using OmegaScheduler.Models;

namespace OmegaScheduler {
    public class Updater : ModuleUpdater {
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) : base(objectSpace, currentDBVersion) { }
        public override void UpdateDatabaseAfterUpdateSchema() {
            base.UpdateDatabaseAfterUpdateSchema();
        }
    }
}

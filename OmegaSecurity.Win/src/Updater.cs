/*
 * Database updater for this module; after the schema update it only calls the base implementation,
 * so it writes no data of its own.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Updating;
using DevExpress.Xpo.DB;

using OmegaSecurity.Models;

namespace OmegaSecurity.Win
{
    public class Updater : ModuleUpdater
    {

        /// <summary>
        /// Passes the object space and current database version straight to ModuleUpdater.
        /// </summary>
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) :
            base(objectSpace, currentDBVersion)
        {
        }

        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();
        }
    }
}

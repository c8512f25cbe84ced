/*
 * Module updater returned by LorveRelModule.GetModuleUpdaters. Both overrides only call the base
 * implementation, so no data is seeded or changed here before or after the schema update.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;

namespace LorveRel.Module.DatabaseUpdate
{
    public class Updater : ModuleUpdater
    {
        #region Public Constructors

        /// <summary>
        /// currentDBVersion is the versionFromDB value passed in by GetModuleUpdaters.
        /// </summary>
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) : base(objectSpace, currentDBVersion) { }

        #endregion Public Constructors

        #region Public Methods

        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();
        }

        public override void UpdateDatabaseBeforeUpdateSchema()
        {
            base.UpdateDatabaseBeforeUpdateSchema();
        }

        #endregion Public Methods
    }
}

/*
 * Supplies the XAF module updater, passing the object space and current database version to the
 * base and adding no data changes.
 */
using System;
using DevExpress.ExpressApp.Updating;


namespace OmegaWIAWebcam
{
	public class Updater : ModuleUpdater
	{
		public Updater(DevExpress.ExpressApp.IObjectSpace objectSpace, Version currentDBVersion) :
			base(objectSpace, currentDBVersion)
		{
			
		}
		public override void UpdateDatabaseAfterUpdateSchema()
		{
			base.UpdateDatabaseAfterUpdateSchema();
		}
	}
}

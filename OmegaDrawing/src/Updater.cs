/*
 * Runs on database update and only calls the base implementation, so the module adds no seed data
 * or schema changes of its own.
 */
namespace OmegaDrawing
{
	using System;
	using DevExpress.Data.Filtering;
	using DevExpress.Xpo;
	using DevExpress.ExpressApp;
	using DevExpress.Persistent.Base;
	using DevExpress.ExpressApp.Updating;
	using OmegaDrawing.Models;

	public class Updater : ModuleUpdater
	{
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

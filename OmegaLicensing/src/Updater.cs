/*
 * Database updater with no update steps of its own; it only passes its arguments to ModuleUpdater.
 */
using System;
using DevExpress.ExpressApp.Updating;
using MilaRix.Models;
using DevExpress.ExpressApp;
using OmegaLicensing.Models;

namespace OmegaLicensing
{
    public class Updater : ModuleUpdater
    {
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) : base(objectSpace, currentDBVersion) { }
    }
}

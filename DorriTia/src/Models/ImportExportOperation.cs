/*
 * Names the two directions of a data transfer: importing data or exporting it.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DorriTia.PropertyHandlers;

namespace DorriTia.Models
{
    public enum ImportExportOperation
    {
        Import, Export
    }
}

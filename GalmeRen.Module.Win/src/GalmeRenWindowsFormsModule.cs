using DevExpress.ExpressApp;

namespace GalmeRen.Module.Win
{
    /// <summary>
    /// The GalmeRen Windows module, absent from the shipment; kept in its plainest form because
    /// LandaTecWindowsFormsModule requires it.
    /// </summary>
    public sealed class GalmeRenWindowsFormsModule : ModuleBase
    {
        public GalmeRenWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(GalmeRenModule));
        }
    }
}

using DevExpress.ExpressApp;

namespace GalmeRen.Module
{
    /// <summary>
    /// The GalmeRen module, absent from the shipment; kept in its plainest form because
    /// LandaTecWindowsFormsModule requires it.
    /// </summary>
    public sealed class GalmeRenModule : ModuleBase
    {
    }
}

using DevExpress.ExpressApp;

namespace MelvoRio.Win
{
    /// <summary>
    /// The MelvoRio Windows module, absent from the shipment; kept in its plainest form because
    /// LandaTecWindowsFormsModule requires it.
    /// </summary>
    public sealed class MelvoRioWin : ModuleBase
    {
    }
}

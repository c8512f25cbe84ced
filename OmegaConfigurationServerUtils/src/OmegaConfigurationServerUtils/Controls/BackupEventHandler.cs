/*
 * Declares a callback for backup requests whose bool result goes back to whoever raised it.
 */
using DevExpress.ExpressApp;

namespace OmegaConfigurationServerUtils.Controls
{
    public delegate bool BackupEventHandler(object sender);
}

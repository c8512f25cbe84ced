/*
 * Declares this assembly's XAF module; it adds nothing beyond ModuleBase.
 */
using DevExpress.ExpressApp;

namespace OmegaConfigurationServerUtils
{
    public sealed class OmegaConfigurationServerUtilsModule : ModuleBase
    {
    }
}

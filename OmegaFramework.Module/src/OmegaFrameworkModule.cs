using DevExpress.ExpressApp;

namespace OmegaFramework.Module
{
    /// <summary>
    /// The shared framework module; its controllers serve every module that builds on it.
    /// </summary>
    public sealed class OmegaFrameworkModule : ModuleBase
    {
    }
}

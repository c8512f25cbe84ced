// Stand-in for the framework: the module that modules name as required.
namespace DevExpress.ExpressApp.Validation
{
    public sealed class ValidationModule : ModuleBase { }
}

// Stand-in for the framework: the module that modules name as required.
namespace DevExpress.ExpressApp.CloneObject
{
    public sealed class CloneObjectModule : ModuleBase { }
}

// Stand-in for the framework: its view variants module, which brings nothing the program calls.
namespace DevExpress.ExpressApp.ViewVariantsModule
{
    public sealed class ViewVariantsModule : ModuleBase { }
}

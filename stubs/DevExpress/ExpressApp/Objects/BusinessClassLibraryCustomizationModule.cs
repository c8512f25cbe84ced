// Stand-in for the framework: the business class library module, named by the program's modules; only what the program calls.
namespace DevExpress.ExpressApp.Objects
{
    public sealed class BusinessClassLibraryCustomizationModule : ModuleBase { }
}

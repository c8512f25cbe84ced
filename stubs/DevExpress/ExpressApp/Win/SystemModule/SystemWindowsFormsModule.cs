// Stand-in for the framework: the Windows Forms system module, named by the program's modules; only what the program calls.
namespace DevExpress.ExpressApp.Win.SystemModule
{
    public sealed class SystemWindowsFormsModule : ModuleBase { }
}

// Stand-in for the framework: the Windows reports module, named by the program's modules; only what the program calls.
namespace DevExpress.ExpressApp.Reports.Win
{
    public sealed class ReportsWindowsFormsModule : ModuleBase { }
}

// Stand-in for the framework: the Windows reports module, named by the program's modules; only what the program calls.
namespace DevExpress.ExpressApp.Reports.Win
{
    /// <summary>Brings the stored reports (ReportData, in the navigation) and their designer and preview (WinReportServiceController).</summary>
    public sealed class ReportsWindowsFormsModule : ModuleBase
    {
        public ReportsWindowsFormsModule() { AdditionalExportedTypes.Add(typeof(ReportData)); }
    }
}

using DevExpress.ExpressApp;

namespace ErrorReportingServiceModule
{
    /// <summary>
    /// The error reporting module that the case-management screens require; absent from the
    /// shipment, it holds nothing that they call.
    /// </summary>
    public sealed class ErrorReportingServiceModuleModule : ModuleBase
    {
    }
}

// Stand-in for the framework: the module that modules name as required.
namespace DevExpress.ExpressApp.AuditTrail
{
    public sealed class AuditTrailModule : ModuleBase { }
}

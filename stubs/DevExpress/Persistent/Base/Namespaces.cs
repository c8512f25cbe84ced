// Stand-in for the framework: namespaces the program imports but takes nothing from; each only has to exist.
namespace DevExpress.Persistent.Base.Diagnostics { internal static class NamespacePlaceholder { } }
namespace DevExpress.Persistent.Base.ExceptionHandling { internal static class NamespacePlaceholder { } }
namespace DevExpress.Persistent.Base.ReportsV2 { internal static class NamespacePlaceholder { } }

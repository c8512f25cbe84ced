// ResponseControlFactory and FieldShortcutVC (004) import these namespaces but use nothing from them.
namespace LandaTec.Module.Models.Templates.ReportDataTypes
{
    internal static class NamespaceMarker { }
}

namespace LandaTec.Module.Models.Options
{
    internal static class NamespaceMarker { }
}

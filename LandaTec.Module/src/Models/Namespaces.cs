// ResponseControlFactory and FieldShortcutVC (LandaTec.Module.Win) import these namespaces but use nothing from them.
namespace LandaTec.Module.Models.Templates.ReportDataTypes
{
    internal static class NamespaceMarker { }
}

namespace LandaTec.Module.Models.Options
{
    internal static class NamespaceMarker { }
}

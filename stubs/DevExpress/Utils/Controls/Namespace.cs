// Stand-in for the framework: a namespace the program imports but takes nothing from; it only has to exist.
namespace DevExpress.Utils.Controls { internal static class NamespacePlaceholder { } }

// Stand-in for the framework: a namespace the program imports (MilaRix.Win) but takes nothing from there; it only has to exist.
namespace DevExpress.XtraGrid.Views.Grid { internal static class NamespacePlaceholder { } }

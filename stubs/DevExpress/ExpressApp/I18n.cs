// Stand-in for the framework: a namespace the program imports that holds nothing it calls.
namespace DevExpress.ExpressApp.I18n { internal static class NamespaceMarker { } }

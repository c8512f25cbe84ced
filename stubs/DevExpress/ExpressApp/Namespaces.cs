// Stand-in for the framework: namespaces the program imports that hold nothing it calls.
namespace DevExpress.ExpressApp.DetailViewProcessing { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Analysis { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Localization { internal static class NamespaceMarker { } }

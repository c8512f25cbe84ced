// Stand-in for the framework: namespaces the program imports that hold nothing it calls.
namespace DevExpress.ExpressApp.DetailViewProcessing { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Core { internal static class NamespaceMarker { } }
namespace DevExpress.Data.PivotGrid { internal static class NamespaceMarker { } }
namespace DevExpress.PivotGrid { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Win.Layout { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Analysis { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Localization { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Validation { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Win.Utils { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPivotGrid { internal static class NamespaceMarker { } }

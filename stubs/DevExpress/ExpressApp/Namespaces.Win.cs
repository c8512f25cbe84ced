// Stand-in for the framework: namespaces the calendar and case-management screens import that hold nothing they call.
namespace DevExpress.ExpressApp.Layout { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Filtering { internal static class NamespaceMarker { } }
namespace DevExpress.ExpressApp.Scheduler.Win.ListEditors { internal static class NamespaceMarker { } }
namespace DevExpress.Security { internal static class NamespaceMarker { } }

// Stand-in for the framework: the process-wide entry to the current security strategy.
using System;
using DevExpress.ExpressApp.Security;

namespace DevExpress.ExpressApp
{
    public static class SecuritySystem
    {
        public static ISecurityStrategyBase Instance { get; private set; }
        public static void SetInstance(ISecurityStrategyBase instance) => Instance = instance;
        public static object CurrentUser => Instance?.User;
        public static object CurrentUserId => Instance?.UserId;
        public static string CurrentUserName => Instance?.UserName;
        public static Type UserType => Instance?.UserType;
        public static bool IsGranted(IPermissionRequest request) => Instance?.IsGranted(request) ?? true;
    }
}

// Stand-in for System.Deployment's ClickOnce deployment state (Mono's System.Deployment is empty): only what
// the program reads. A program started here is never network deployed.
namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        public static bool IsNetworkDeployed => false;

        public static ApplicationDeployment CurrentDeployment => throw new InvalidOperationException("The application is not network deployed.");

        public Version CurrentVersion => throw new InvalidOperationException("The application is not network deployed.");
    }
}

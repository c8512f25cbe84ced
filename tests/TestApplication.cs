using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.Xpo;

namespace Tests
{
    /// <summary>An application over a fresh in-memory store with the given modules, set up and with no screen.</summary>
    public class TestApplication : XafApplication
    {
        public int ExitCount;

        public TestApplication(params ModuleBase[] modules)
        {
            ApplicationName = "Tests";
            Modules.AddRange(modules);
            ObjectSpaceProvider = new XPObjectSpaceProvider((string)null);
            Security = new SecurityStrategyComplex(typeof(SecuritySystemUser), typeof(SecuritySystemRole), new AuthenticationStandard());
            Setup();
            MilaRix.AppHelper.Application = this;
        }

        public override void Exit() { ExitCount++; base.Exit(); }
    }

    public class TestModule : ModuleBase { }
}

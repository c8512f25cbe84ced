using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Win;
using DALMERO.Module.Models.Staffing;
using LorveRel.Module.CriteriaFunctions;
using MilaRix;
using MilaRix.Utils;
using OmegaConfigurationServerUtils.Interfaces;
using OmegaSecurity.Components;

namespace DALMERO.Win
{
    /// <summary>
    /// The application: its modules, the security strategy with the program's own user and role
    /// classes.
    /// </summary>
    public class VeldeLorWindowsFormsApplication : WinApplication, IOnlineConfigurationApplication
    {
        /// <summary>
        /// The program's start sets the connection string from the site configuration.
        /// </summary>
        public VeldeLorWindowsFormsApplication() : this(null)
        {
        }

        /// <summary>
        /// A null data file keeps the data in memory only.
        /// </summary>
        public VeldeLorWindowsFormsApplication(string dataFile)
        {
            ApplicationName = "DALMERO";
            Title = "DALMERO";
            ConnectionString = dataFile == null ? null : "XpoProvider=InMemoryDataStore;Data Source=" + dataFile;
            // The Windows module brings every module it requires; these two no module requires.
            Modules.Add(new DALMERO.Module.Win.VeldeLorWindowsFormsModule());
            Modules.Add(new OmegaFramework.Module.OmegaFrameworkModule());
            Modules.Add(new OmegaLicensing.OmegaLicensingModule());
            Security = new SecurityStrategyComplex(typeof(Staff), typeof(StaffRole),
                new RemoteAuthenticationStandard(typeof(Staff), typeof(AuthenticationStandardLogonParameters)));
            LoggedOn += (sender, e) =>
            {
                using (IObjectSpace space = CreateObjectSpace())
                {
                    AppHelper.ConfigurationManager.LoadUserConfig(space, SecuritySystem.CurrentUserId);
                    space.CommitChanges();
                }
            };
        }

        /// <summary>
        /// Sets the application up, runs the update scripts and the module updaters, and loads the
        /// stored settings.
        /// </summary>
        public void Prepare()
        {
            AppHelper.Application = this;
            CustomCriteriaFunction.Register(typeof(StartDateCriteriaFunction));
            CustomCriteriaFunction.Register(typeof(EndDateCriteriaFunction));
            CustomCriteriaFunction.Register(typeof(BlackoutDateCriteriaFunction));
            CustomCriteriaFunction.Register(typeof(CustomParameterFunction));
            CustomCriteriaFunction.Register(typeof(IifNullCriteriaFunction));
            Setup();
            AppHelper.ConfigurationManager = new ConfigManager();
            using (IObjectSpace space = ObjectSpaceProvider.CreateUpdatingObjectSpace(true))
            {
                AutomaticUpdateScriptManager.RunPreUpdateScripts(space);
                space.CommitChanges();
            }
            UpdateDatabase();
            using (IObjectSpace space = ObjectSpaceProvider.CreateUpdatingObjectSpace(true))
            {
                AutomaticUpdateScriptManager.RunUpdates(space);
            }
            using (IObjectSpace space = ObjectSpaceProvider.CreateUpdatingObjectSpace(true))
            {
                AppHelper.ConfigurationManager.LoadGlobalConfiguration(space);
                AppHelper.ConfigurationManager.LoadComputerConfig(space, Environment.MachineName);
                space.CommitChanges();
            }
        }

        public string GetAppName()
        {
            return ApplicationName;
        }

        public string GetProductID()
        {
            return ApplicationName;
        }
    }
}

/*
 * Starts the Windows application. It builds the application and returns early if the mutex check
 * leaves it exiting or the setup wizard is cancelled. It then points DataDirectory at the model
 * differences folder and sets the connection string before Prepare and Start.
 */
using System;
using System.Windows.Forms;
using MilaRix.Utils;
using MilaRix.Win.Utils;
using OmegaConfigurationServerUtils.Utils;

namespace DALMERO.Win
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            VeldeLorWindowsFormsApplication application = new VeldeLorWindowsFormsApplication();
            MutexHelper.CheckMutex(args, application);
            if (application.IsExiting)
                return;
            if (ProgramConfigurationHelper.RunSetupWizard(application.GetAppName(), application.GetProductID(), false) == ProgramConfigurationHelper.RunWizardResult.Cancel)
                return;
            // The store serves the SQL Server database of the connection string from a file in the program's data folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", ApplicationPathHelper.GetModelDifferencesPath(application.GetAppName()));
            // The connection string must be in place before Prepare, because Prepare sets the
            // application up and updates the database.
            application.ConnectionString = ProgramConfigurationHelper.GetConnectionString(application.GetAppName());
            // Prepare registers the criteria functions, updates the database and loads the stored
            // settings, so it runs before Start.
            application.Prepare();
            application.Start();
        }
    }
}

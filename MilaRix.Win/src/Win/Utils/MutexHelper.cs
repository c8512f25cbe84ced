using System;
using System.Diagnostics;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using MilaRix.Win.Win32;

namespace MilaRix.Win.Utils {
    public class MutexHelper
    {
        /// <summary>
        /// Held for the life of the process, so later instances see it taken.
        /// </summary>
        static System.Threading.Mutex m_mutex;

        public static void CheckMutex(string[] args, XafApplication application)
        {
            // Application will only run if not already running. Provides a mutex named after the application.
            // Helps to avoid the need to uninstall the current running version when AutoUpdating an app.

            // Main app entry point. Must be first statement to check the mutex and only exit if not required.
            String mutexName = application.ApplicationName;
            bool mheld;
            // mheld is true only when this call created the named mutex; requesting initial
            // ownership makes a later instance with the same name see false.
            System.Threading.Mutex mutex = new System.Threading.Mutex(true, mutexName, out mheld); String allowdupload = "";
            foreach (String arg in args) { allowdupload += arg; }
            // The arguments are joined before the check, so "/nomutex" anywhere in them lets a
            // second instance start anyway.
            if (!mheld && !allowdupload.Contains("/nomutex"))
            {
                // exit if another instance is running and ensure old instance gets focus
                MilaRix.Win.Win32.Window wa;
                wa = MilaRix.Win.Win32.Window.FindWindow(mutexName);
                if (wa != null)
                    wa.SetForegroundWindow();
                application.Exit();
            }
            if (mheld)
                m_mutex = mutex;
        }
    }
}

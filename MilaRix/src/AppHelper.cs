using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using MilaRix.Interfaces;
using MilaRix.Models;
using MilaRix.Utils;
using System;
using System.Windows.Forms;

namespace MilaRix
{
    /// <summary>
    /// Static holder for application-wide state shared by the module; every member is static, so
    /// values set here are seen process-wide.
    /// </summary>
    public class AppHelper
    {
        static AppHelper()
        {
            // The style and log settings read below are registered here, so a missing setting
            // reads as its default.
            ConfigManager.RegisterOption("UseBasicVisualStyle", false, false);
            ConfigManager.RegisterOption("UseFlatStyle", false, false);
            ConfigManager.RegisterOption("DaysToKeepLogFiles", 0, true);
        }

        public static Boolean EasyTest { get; set; }

        public static XafApplication Application
        {
            get;
            set;
        }

        public static ModelDifferenceStore UserDiffs
        { get; set; }

        public static Boolean ExitWithoutSavingModelChanges
        { get; set; }

       

        public static Boolean ExitWithoutPrompting { get; set; }

       

        public static ILicensingManager LicensingManager
        {
            get;
            set;
        }

        public static Boolean IgnoreAutoPopulatingFields
        {
            get;
            set;
        }

        /// <summary>
        /// This property checks if terminal services are in use by the user or if its set in the configuration. Mainly used to set the look and feel of the winform apps.
        /// </summary>
        public static Boolean UseBasicVisualStyles
        {
            get
            {
                // Basic styles are used when either the stored setting is true or the session runs
                // over terminal services; a missing setting converts to false.
                return Convert.ToBoolean(ConfigurationManager["UseBasicVisualStyle"]) || SystemInformation.TerminalServerSession;
            }
        }

        public static Boolean UseFlatStyle
        {
            get
            {
                return Convert.ToBoolean(ConfigurationManager["UseFlatStyle"]);
            }
        }

        /// <summary>
        /// Get the number of days log files should be kept. New log files are created daily.
        /// </summary>
        public static int DaysToKeepLogFiles
        {
            // A missing setting converts to 0, which CleanupPreviousLogFiles treats as keep
            // everything.
            get { return Convert.ToInt32(ConfigurationManager["DaysToKeepLogFiles"]); }
        }

        /// <summary>
        /// Must be assigned before the style and log-day properties are read, since they index into
        /// it.
        /// </summary>
        public static ConfigManager ConfigurationManager { get; set; }

        public static bool ImportRunning { get; set; }
    }
}

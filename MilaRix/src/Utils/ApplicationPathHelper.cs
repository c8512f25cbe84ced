/*
 * Builds the per-user and all-users folder paths under which an application stores its files, each
 * keyed by the application name passed in. RootDirectory sits under local application data, and
 * PublicRootDirectory sits under common documents. Only GetTraceLogDirectory touches the disk,
 * creating one log folder per day. CleanupPreviousLogFiles uses that folder to find the shared
 * Logs folder and removes old daily folders from it.
 */
using DevExpress.Persistent.Base.Tracing;
using System;
using System.IO;

namespace MilaRix.Utils
{
    public  class ApplicationPathHelper
    {
        public static String RootDirectory { get {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalsato Software Inc");
        } }

        public static String PublicRootDirectory { get {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Zalsato Software Inc");
        } }


        public static String GetTraceLogDirectory(String appname)
        {

            // Creates one folder per day, named with the full month name, a two-digit day and a
            // four-digit year in the current culture. Creating it here means callers always
            // receive a path that exists.
            var directory = Path.Combine(RootDirectory, appname, "Logs", DateTime.Today.ToString("MMMM dd yyyy"));
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            return directory;
        }

        public static String GetModelDifferencesPath(String appname)
        {
           // Model differences are kept directly in the application's root folder rather than in a
           // subfolder.
           return Path.Combine(RootDirectory, appname);
        }

        public static String GetDCAssemblyFilePath(String appname)
        {
            return Path.Combine(RootDirectory, appname, "DcAssembly.dll");
        }

        public static String GetModelAssemblyFilePath(String appname)
        {
            return Path.Combine(RootDirectory, appname, "ModelAssembly.dll");
        }

        public static String GetModulesVersionInfoFilePath(String appname)
        {
            return Path.Combine(RootDirectory, appname, "ModulesVersionInfo");
        }

        public static String GetDictionaryPath(String appname)
        {
            return Path.Combine(RootDirectory, appname, "Dictionaries");
        }

        public static String GetConnectionStringFilePath(String appname)
        {
            return Path.Combine(RootDirectory, appname, "ConnectionDetails.txt");
        }

        public static String GetPublicConnectionStringFilePath(String appname)
        {
            return Path.Combine(PublicRootDirectory, appname, "ConnectionDetails.txt");
        }

        public static String GetAutoSaveFolder(String appname)
        {
            return Path.Combine(RootDirectory, appname, "AutoSave");
        }

        public static void CleanupPreviousLogFiles(String appname, int daystokeep)
        {
            try
            {
                // Calling GetTraceLogDirectory also creates today's folder; its parent is the Logs
                // folder, whose subfolders are the daily log folders.
                var logroot = new DirectoryInfo(GetTraceLogDirectory(appname)).Parent;
                foreach (var info in logroot.GetDirectories())
                {
                    try
                    {
                        // A daystokeep of zero disables deletion. Otherwise, with daystokeep 7, a
                        // folder last written 7 or more whole days ago is deleted recursively,
                        // while today's folder (0 days old) is kept.
                        if (daystokeep != 0)
                        if (DateTime.Today.Subtract(info.LastWriteTime).Days >= daystokeep)
                        {
                            Directory.Delete(info.FullName, true);
                        }
                    }
                    catch (Exception e2)
                    {
                        // An error on one folder is logged and the loop moves on. An error
                        // reaching the log root is logged once and ends the cleanup.
                        Tracer.LogError(e2);
                    }
                }
            }
            catch (Exception e3)
            {
                Tracer.LogText("Cleanup of log files failed");
                Tracer.LogError(e3);
            }
        }
    }
}

/*
 * Loads the licence text stored in the application's options object and parses it through
 * LicenseFileReader into key/value pairs. Lookups are offered both as static helpers and through
 * ILicensingManager. Each GetValue call builds a new manager and reloads and re-verifies the
 * licence, so nothing is cached between calls.
 */
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using OmegaLicensing.Models;
using MilaRix;
using MilaRix.Interfaces;
using MilaRix.Models;
using System;
using System.Collections.Generic;
namespace OmegaLicensing.Utils
{
    public class LicenseFileManager : ILicensingManager
    {
        public static LicenseFile GetCurrentLicenseFile()
        {
            var os = AppHelper.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false);

            LicenseFile license = ApplicationOptions.GetInstance<LicenseFile>(os);
            return license;
        }

        private Dictionary<string, string> kvp = new Dictionary<string, string>();

        private void LoadLicense(LicenseFile license)
        {
            LicenseFileReader LFR = new LicenseFileReader();

            // With no file data the dictionary stays empty and every lookup returns null.
            if (license.FileData != null)
                kvp = LFR.GetKeyValuePairs(license.FileData);
        }

        private string GetValueCore(string key)
        {
            if (kvp.ContainsKey(key))
            {
                return kvp[key];
            }
            else
            {
                return null;
            }
        }

        public static string GetValue(string key)
        {
            // While an import runs, lookups return an empty string without touching the licence.
            if (AppHelper.ImportRunning)
                return "";

            LicenseFileManager lfm = new LicenseFileManager();
            lfm.LoadLicense(GetCurrentLicenseFile());
            return lfm.GetValueCore(key);
        }

        #region ILicensingManager Members

        public string GetLicenseValue(string key)
        {
            return GetValue(key);
        }
        public bool HasValidLicense()
        {
            LicenseFile file = GetCurrentLicenseFile();
            if (file == null || string.IsNullOrEmpty(file.FileData))
            {
                return false;
            }
            // GetKeyValuePairs throws when the signature check fails, and that exception is what
            // marks the licence invalid. The ID value itself is ignored, and during an import this
            // always succeeds.
            try
            {
                GetValue("ID");
                return true;
            }
            catch (Exception excp)
            {
                Tracing.Tracer.LogError(excp);
                return false;
            }
        }

        public string GetLicenseData()
        {
            // The member is read by reflection, and "as string" yields null for anything that is
            // not a string.
            return ReflectionHelper.GetMemberValue(GetCurrentLicenseFile(), "FileData") as string;
        }
        #endregion
    }
}

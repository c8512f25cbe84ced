/*
 * Serves values from the stored license record through ILicensingManager. Each static GetValue
 * call fetches the current LicenseFile through a new updating object space. It parses FileData
 * into a fresh instance's dictionary and looks up the key, so nothing is cached between calls. A
 * failed signature check surfaces as the reader's exception.
 */
using System;
using System.Collections.Generic;
using OmegaLicensing.Models;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using MilaRix;
using MilaRix.Models;
using MilaRix.Interfaces;
using DevExpress.Persistent.Base;

namespace OmegaLicensing.Utils
{
    public class LicenseFileManager : ILicensingManager
    {
        Dictionary<string, string> kvp = new Dictionary<string, string>();
        
        public static LicenseFile GetCurrentLicenseFile()
        {
            IObjectSpace objSpace = AppHelper.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false);
            return ApplicationOptions.GetInstance<LicenseFile>(objSpace);
        }
        private void LoadLicense(LicenseFile license)
        {
            LicenseFileReader reader = new LicenseFileReader();
            if (license.FileData != null)
            {
                kvp = reader.GetKeyValuePairs(license.FileData);
            }
        }
        private string GetValueCore(string key)
        {
            if (kvp.ContainsKey(key))
            {
                return kvp[key];
            }
            // A missing key gives null, as it also does when FileData was null and the dictionary
            // stayed empty.
            return null;
        }
        public static string GetValue(string key)
        {
            // During an import the record is not read at all; LicenseExpiryWC treats this empty
            // result the same as no expiry date.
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

        #endregion
        public bool HasValidLicense()
        {
            LicenseFile lf = GetCurrentLicenseFile();
            if (lf != null && !string.IsNullOrEmpty(lf.FileData))
            {
                try
                {
                    // Called only for its side effect: parsing throws when the signature check
                    // fails, and that exception becomes false here.
                    GetValue(LicenseFileReader.KEYLICENSEFILEID);
                    return true;
                }
                catch (Exception e)
                {

                    Tracing.Tracer.LogError(e);
                    return false;
                }
            }
            else
            {
                return false;
            }
                
        }

        public string GetLicenseData()
        {
            return ReflectionHelper.GetMemberValue(GetCurrentLicenseFile(), "FileData") as string;
        }
    }
}

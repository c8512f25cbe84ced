/*
 * Reads licence values by key, checks validity and returns the raw licence data.
 */
using System;

namespace MilaRix.Interfaces
{
    public interface ILicensingManager
    {
        String GetLicenseValue(String key);

        Boolean HasValidLicense();

        String GetLicenseData();
    }
}

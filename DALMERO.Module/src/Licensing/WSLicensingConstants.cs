/*
 * Supplies the license entries this module requires: a maximum stay count typed as int and a
 * shelter id typed as string, with the entry names held in public constants so the list and its
 * readers share one spelling.
 */
using System;
using System.Collections.Generic;
using MilaRix.Interfaces;

namespace DALMERO.Module.Licensing
{
    public class WSLicensingConstants : IRequireLicenseEntries
    {
        public const string STAYCOUNT = "MaxStays";
        public const string SHELTERID = "ShelterID";

        public List<LicenseEntryDetails> RequiredEntries()
        {
            return new List<LicenseEntryDetails>()
            {
                new LicenseEntryDetails()
                {
                   Name = WSLicensingConstants.STAYCOUNT,
                   ValueType = typeof(int)
                },
                new LicenseEntryDetails()
                {
                   Name = WSLicensingConstants.SHELTERID,
                   ValueType = typeof(string)
                }
            };
        }
    }
}

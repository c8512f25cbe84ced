/*
 * Plain data holder pairing an entry name with the Type of its value.
 */
using System;

namespace MilaRix.Interfaces
{
    public class LicenseEntryDetails
    {
        public String Name { get; set; }

        public Type ValueType { get; set; }
    }
}

using System.Collections.Generic;

namespace MilaRix.Interfaces
{
    /// <summary>
    /// Implemented by modules that name the license entries they read.
    /// </summary>
    public interface IRequireLicenseEntries
    {
        List<LicenseEntryDetails> RequiredEntries();
    }
}

using System;
using DevExpress.Xpo;

namespace OmegaConfigurationServerUtils.Models
{
    /// <summary>
    /// Provides data to send to the server :)
    /// </summary>
    public class LicenseFileData
    {

        /// <summary>
        /// Licence file contents exchanged with the server.
        /// </summary>
        public string Data
        {
            get;
            set;
        }

        /// <summary>
        /// Compared against the stored licence's modification date.
        /// </summary>
        public DateTime LastModified
        {
            get;
            set;
        }

    }

}

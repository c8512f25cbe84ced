using System;
using DevExpress.Xpo;

namespace OmegaConfigurationServerUtils.Models
{
    /// <summary>
    /// Used to get updates for the report - will return all reports that are different to the ones being passed in
    /// Based on the date modified
    /// </summary>
    public class ReportUpdateData
    {

        /// <summary>
        /// Identifies the report whose stored copy is compared with the one sent.
        /// </summary>
        public Guid ReportID
        {
            get;
            set;
        }

        /// <summary>
        /// Reports whose modification date differs from this value are treated as changed and
        /// returned.
        /// </summary>
        public DateTime LastModified
        {
            get;
            set;
        }

        public string Data
        {
            get;
            set;
        }

        public string ReportFormat
        {
            get;
            set;
        }

    }

}

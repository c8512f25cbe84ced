/*
 * Declares callbacks for report-list and licence-file imports, each returning a bool to the code
 * that raised it.
 */
using OmegaConfigurationServerUtils.Models;
using System.Collections.Generic;

namespace OmegaConfigurationServerUtils
{
    public delegate bool ReportImportEventHandler(object sender, List<ReportUpdateData> reportlist);    
    public delegate bool LicenseFileImportEventHandler(object sender, LicenseFileData licensedata);    
}

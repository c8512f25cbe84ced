/*
 * Client-side helper for a remote update and configuration service, keyed by a site ID. Every
 * public method builds its own OmegaUpdateServiceHelper for the site, queries or updates entities
 * through `svc.Service`, and on any exception logs it and returns a neutral value (null, false, an
 * empty date or the caller's fallback). Methods that filter by time first pass the caller's date
 * through CheckMinimumDate. The product-update methods share GetUpdate, which uses
 * IsVersionGreater to skip updates the running build already has. The script query also uses
 * IsVersionGreater to drop scripts whose minimum version is newer than the given version.
 * DownloadFile then fetches and unpacks whatever URL GetUpdateURL returned.
 */
using System;
using System.Collections.Generic;
using System.Deployment.Application;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.Base;
using Ionic.Zip;
using OmegaConfigurationServerUtils.Controls;
using OmegaConfigurationServerUtils.Models;
using OmegaConfigurationServerUtils.OmegaUpdateService;

namespace OmegaConfigurationServerUtils.Utils
{
    public class ConfigurationServiceHelper
    {

        /// <summary>
        /// Replaces DateTime.MinValue with a fixed floor date and leaves any other value unchanged.
        /// Because the parameter is by ref, the caller's local date is rewritten before it is used
        /// in a query filter. Callers can therefore pass MinValue to mean "everything".
        /// </summary>
        private static void CheckMinimumDate(ref DateTime dt)
        {
            // Only the exact MinValue is replaced. A date that is merely earlier than the floor
            // passes through as given.
            dt = dt == DateTime.MinValue ? new DateTime(2000, 1, 1) : dt;
        }


        #region deployment helper

        /// <summary>
        /// Determines if the application is network deployed using ClickOnce.
        /// </summary>
        public static bool IsNetworkDeployed
        {
            // GetUpdate and GetUpgradeDateByVersionNumber read this to decide which download URL
            // an update must have. GetUpdateURL reads it to decide which URL to return.
            get { return ApplicationDeployment.IsNetworkDeployed; }
        }
        /// <summary>
        /// Gets the current version of the application.
        /// </summary>
        public static string Version
        {
            get
            {
                // Under ClickOnce this is the deployed version. Otherwise it is the assembly's
                // product version. GetUpdate compares this string against server version numbers,
                // so both deployment styles must use matching version formats.
                string ApplicationVersion = (ApplicationDeployment.IsNetworkDeployed ? 
                                               ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString() : 
                                                                                    Application.ProductVersion);
                return (ApplicationVersion);
            }
        }

        #endregion
       
        //*****************************************************************

        /// <summary>
        /// Call to get the connection string for the database from the configuration server by site ID. A null value is returned if no file was found or an error occurs.
        /// </summary>
        /// <param name="siteid"></param>
        /// <returns></returns>
        public static string GetConfigFileBySiteID(string siteid)
        {
            try
            {
                //check for a valid uerid service
                var svc = new OmegaUpdateServiceHelper(siteid);
                // This count's value is never read; the lookup below is what decides the result.
                var siteCount = svc.Service.ExternalClientSite.Count();
                // Expand pulls the related Configuration entity in the same request, so
                // client.Configuration is filled. First throws if no site matches, which the catch
                // turns into a null return.
                var client = svc.Service.ExternalClientSite.Expand("Configuration").Where(x => x.SiteID == siteid).First();		
                return client.Configuration.Data;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return null;
            }
        }


        /// <summary>
        /// Determines if the siteid can connect to the configuration server.
        /// </summary>
        /// <param name="siteid"></param>
        /// <returns></returns>
        public static bool IsValidSiteID(string siteid)
        {
            try
            {
                //check for a valid uerid service
                var svc = new OmegaUpdateServiceHelper(siteid);
                // The site filter is sent to the service, so only the matching count comes back.
                var clients = from x in svc.Service.ExternalClientSite
                              where x.SiteID == siteid
                              select x;
                var clientCount = clients.Count();
                if (clientCount > 0)
                    return true;
                else
                    return false;
                
            }
            catch (Exception ex)
            {
                // Only a failure whose inner message contains "Unauthorized access." makes the
                // site invalid. Any other exception, such as the service being unreachable or a
                // missing inner exception, returns true. A site is therefore treated as valid
                // unless the service explicitly refused it.
                if (ex.InnerException != null && ex.InnerException.Message.Contains("Unauthorized access."))
                    return false;
                else
                    return true;
            }
        }

        //******************************************************************

        /// <summary>
        /// Call to set the connection string for the database on the configuration server by site ID. A false value is returned if an error occurs.
        /// </summary>
        /// <param name="siteid"></param>
        /// <returns></returns>
        public static bool SetConfigFileBySiteID(string siteid, string connectionstring)
        {
            try
            {
                //check for a valid uerid service
                var svc = new OmegaUpdateServiceHelper(siteid);
                // First throws when the site is unknown, so an unknown site ends in the catch and
                // returns false rather than creating anything.
                var client = svc.Service.ExternalClientSite.Expand("Configuration").Where(x => x.SiteID == siteid).First();
                var config = client.Configuration;
                config.Data = connectionstring;
                // Records who changed the value as the machine name, a pipe, then the IPv4 address
                // from GetLocalIPAddress. The address is "?" when none is found.
                config.LastUpdatedBy = string.Format("{0}|{1}", Environment.MachineName, GetLocalIPAddress());
                // UpdateObject marks the tracked entity as modified. SaveChanges then sends that
                // change to the server. Skipping either step leaves the server copy unchanged.
                svc.Service.UpdateObject(config);
                svc.Service.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return false;
            }
        }

        //****************************************************************

        /// <summary>
        /// Call to get the license file for a particular client if it is available. 
        /// </summary>
        /// <param name="siteid">The site ID of the client.</param>
        /// <returns>Array of the bytes of the license file.</returns>
        public static LicenseFileData GetLicenseFileBySiteID(string siteid, DateTime lastupdated)
        {
            try
            {
                // Must run before the query so that a MinValue argument becomes a comparable floor
                // date.
                CheckMinimumDate(ref lastupdated);
                //check for a valid uerid service
                var svc = new OmegaUpdateServiceHelper(siteid);

                // Only files modified strictly after lastupdated qualify, and the newest of them
                // wins. Passing the LastModified from a previous result therefore returns null
                // until a newer file appears.
                var file = (from x in svc.Service.ExternalLicenseFile
                            where x.ClientSite.SiteID == siteid && x.LastModifiedDate > lastupdated
                            orderby x.LastModifiedDate descending
                            select x).FirstOrDefault();
                // A null here means "nothing newer". The catch also returns null, so callers
                // cannot tell an error from no update.
                if (file == null)
                    return null;
                // LastModifiedDate is nullable and Value throws if it is empty; that exception is
                // caught and yields null.
                return new LicenseFileData() { Data = file.Data, LastModified = file.LastModifiedDate.Value };
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return null;
            }
        }

        //****************************************************************

        /// <summary>
        /// Gets a list of all report updates available for this particular user.
        /// </summary>
        /// <param name="siteid">The site ID for this particular client.</param>
        /// <returns></returns>
        public static List<ReportUpdateData> GetReportUpdates(string siteid, DateTime lastupdated)
        {
            try
            {
                List<ReportUpdateData> reports = new List<ReportUpdateData>();
                CheckMinimumDate(ref lastupdated);
                //check for a valid uerid service
                var svc = new OmegaUpdateServiceHelper(siteid);

                // A report counts as changed if either the site-report link or the report itself
                // was modified after lastupdated. A report edited on the server is picked up even
                // when its assignment to the site did not change. Results are in ascending
                // link-modified order.
                var ru = (from x in svc.Service.ExternalClientSiteReportUpdate.Expand("ReportUpdate")
                          where x.ClientSite.SiteID == siteid && 
                          (x.LastModifiedDate > lastupdated ||
                          x.ReportUpdate.LastModifiedDate > lastupdated)
                          orderby x.LastModifiedDate 
                          select x).ToList();
                // Each link becomes one ReportUpdateData. A missing ReportID becomes 0 through
                // GetValueOrDefault.
                ru.ForEach(x =>
                {
                    reports.Add(new ReportUpdateData()
                    {
                        ReportID = x.ReportUpdate.ReportID.GetValueOrDefault(),
                        Data = x.ReportUpdate.Data,
                        LastModified = Convert.ToDateTime(x.ReportUpdate.LastModifiedDate > x.LastModifiedDate ? x.ReportUpdate.LastModifiedDate : x.LastModifiedDate),
                        ReportFormat = x.ReportUpdate.ReportFormat
                    });
                });
                // An empty list means no changes; null means the query failed.
                return reports;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return null;
            }
        }

        //****************************************************************

        static bool IsVersionGreater(string siteid, string productid, string currentversion, string minversion)
        {
            try
            {
                Tracing.Tracer.LogText($"Checking to see if version {currentversion} is newer than {minversion}");
                // A separate service helper is opened per call, so each check costs two extra
                // queries against the service.
                var svc = new OmegaUpdateServiceHelper(siteid);
                var released = (from x in svc.Service.ExternalProductUpdate
                                where x.Product.StaticID == productid && x.VersionNumber == currentversion
                                select x).FirstOrDefault();
                var minimum = (from x in svc.Service.ExternalProductUpdate
                               where x.Product.StaticID == productid && x.VersionNumber == minversion
                               select x).FirstOrDefault();

                // The numeric fallback runs only when the minimum exists but the current version
                // does not. If the current version exists but the minimum does not, the final
                // expression returns false.
                if(released == null && minimum != null)
                {
                    Tracing.Tracer.LogError("Found the minimum version but not the current version online. Checking by the version number manually.");
                    var values = currentversion.Split('.');
                    var svalues = minversion.Split('.');
                    // Segments are compared left to right as integers, so "1.2.10" beats "1.2.9"
                    // at the third segment. Only the shorter segment count is compared: "1.2"
                    // against "1.2.0" matches on both shared segments and falls through to false.
                    for(int i = 0; i < values.Length && i < svalues.Length; i++)
                    {
                        int ivalue = Convert.ToInt32(values[i]);
                        int isvalue = Convert.ToInt32(svalues[i]);
                        if(ivalue > isvalue)
                            return true;
                        if(ivalue < isvalue)
                            return false;
                    }
                    // In this fallback, equal versions return false. In the date comparison below,
                    // equal CreatedDate values return true.
                    return false;
                }
                else
                    return released != null && minimum != null && released.CreatedDate >= minimum.CreatedDate;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Gets a list of all pending SQL updates.
        /// </summary>
        /// <param name="siteid">The site ID for this particular client.</param>
        /// <returns></returns>
        public static List<UpdateScriptData> GetScriptUpdates(string siteid, DateTime lastrun, string productid, string versionnumber)
        {
            try
            {
                List<UpdateScriptData> scripts = new List<UpdateScriptData>();
                CheckMinimumDate(ref lastrun);
                //check for a valid uerid service
                var svc = new OmegaUpdateServiceHelper(siteid);

                // Expand loads each script and its MinimumVersion with the link so the filter
                // below can read them. A script qualifies if the site link or the script itself
                // was created after lastrun. Ordering by the script's Order and then the link date
                // gives the sequence callers should run them in.
                var su = (from x in svc.Service.ExternalClientSiteUpdateScript.Expand("ExternalUpdateScript,ExternalUpdateScript/MinimumVersion")
                          where x.ClientSite.SiteID == siteid && (x.CreatedDate > lastrun || x.ExternalUpdateScript.CreatedDate > lastrun)
                          orderby x.ExternalUpdateScript.Order, x.CreatedDate
                          select x).ToList();
                // This filter runs on the client, after the query, because it needs
                // IsVersionGreater. Each script with a minimum version adds two more service
                // queries.
                foreach(var x in su)
                {
                    // A script with no minimum version is always kept. Otherwise it is kept only
                    // when versionnumber is at least the minimum. A failed check counts as too old
                    // and drops the script.
                    if(x.ExternalUpdateScript.MinimumVersion == null || IsVersionGreater(siteid, productid, versionnumber, x.ExternalUpdateScript.MinimumVersion.VersionNumber))
                    {
                        scripts.Add(new UpdateScriptData()
                        {
                            DateAdded = Convert.ToDateTime(x.CreatedDate),
                            ScriptContent = x.ExternalUpdateScript.Data,
                            ScriptID = x.ExternalUpdateScript.UpdateID,
                            Description = x.ExternalUpdateScript.Description,
                            Order = Convert.ToInt32(x.ExternalUpdateScript.Order)
                        });
                    }
                }
                return scripts;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return null;
            }
        }

        //*********************************************************************

        private static ExternalClientSiteProductUpdate GetUpdate(string siteid, DateTime lastupdate)
        {
            try
            {
                CheckMinimumDate(ref lastupdate);
                //check for a valid uerid service
                var svc = new OmegaUpdateServiceHelper(siteid);

                ExternalClientSiteProductUpdate update = null;

                // The two queries differ only in which URL must be non-empty. This matches the URL
                // that GetUpdateURL later returns for the same deployment style.
                if (IsNetworkDeployed)
                {
                    update = (from x in svc.Service.ExternalClientSiteProductUpdate.Expand("ProductUpdate,ProductUpdate/Product")
                              where x.ClientSite.SiteID == siteid && x.LastModifiedDate > lastupdate &&
                                    x.ProductUpdate.ClickOnceDownloadURL != null && x.ProductUpdate.ClickOnceDownloadURL != string.Empty  //update needs a valid download url to even be evaluated
                              orderby x.LastModifiedDate
                              select x).FirstOrDefault();
                }
                else
                {
                    update = (from x in svc.Service.ExternalClientSiteProductUpdate.Expand("ProductUpdate,ProductUpdate/Product")
                              where x.ClientSite.SiteID == siteid && x.LastModifiedDate > lastupdate &&
                                    x.ProductUpdate.InstallerDownloadURL != null && x.ProductUpdate.InstallerDownloadURL != string.Empty  // update needs a valid download url to even be evaluated
                              orderby x.LastModifiedDate
                              select x).FirstOrDefault();   
                }

                // If the running Version is already at or past this update's version, the update
                // is skipped. The search repeats from that update's modified date. For example,
                // with updates modified at T1 and T2 and the app already on T1's version, the
                // second call starts after T1 and returns T2. Each step moves strictly past an
                // earlier date, and the recursion stops at the first update not yet installed.
                if (update != null && IsVersionGreater(siteid, update.ProductUpdate.Product.StaticID, Version, update.ProductUpdate.VersionNumber))
                    return GetUpdate(siteid, update.LastModifiedDate.Value);
                return update;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Gets the timestamp of the last object update for versionnumber for the given site.
        /// </summary>
        /// <param name="siteid"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public static DateTime GetUpgradeDateByVersionNumber(string siteid, string version)
        {
            try
            {
                //check for a valid uerid service
                var svc = new OmegaUpdateServiceHelper(siteid);

                ExternalClientSiteProductUpdate update = null;

                // Uses the same download-URL rule as GetUpdate, so only updates that GetUpdate
                // could return are matched.
                if (IsNetworkDeployed)
                {
                    update = (from x in svc.Service.ExternalClientSiteProductUpdate.Expand("ProductUpdate")
                              where x.ClientSite.SiteID == siteid && x.ProductUpdate.VersionNumber == version &&
                                    x.ProductUpdate.ClickOnceDownloadURL != null && x.ProductUpdate.ClickOnceDownloadURL != string.Empty  //update needs a valid download url to even be evaluated
                              orderby x.LastModifiedDate
                              select x).FirstOrDefault();
                }
                else
                {
                    update = (from x in svc.Service.ExternalClientSiteProductUpdate.Expand("ProductUpdate")
                              where x.ClientSite.SiteID == siteid && x.ProductUpdate.VersionNumber == version &&
                                    x.ProductUpdate.InstallerDownloadURL != null && x.ProductUpdate.InstallerDownloadURL != string.Empty  // update needs a valid download url to even be evaluated
                              orderby x.LastModifiedDate
                              select x).FirstOrDefault();   
                }

                // Ascending order means the earliest matching link's date is returned. Passing
                // that date to CheckForUpdate then looks only at updates modified after this
                // version's assignment.
                if (update != null)
                    return update.LastModifiedDate.Value;
                // Both "not found" and errors return MinValue. Passed back into the update
                // methods, this means all updates are considered.
                return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Call to determine if there are optional updates for the client. Returns the new version number of the update.
        /// Call with version number as DateTime.MinValue to indicate all updates should be checked.
        /// A null is returned if this update cannot be found.
        /// </summary>
        /// <param name="siteid"></param>
        /// <returns></returns>
        public static string CheckForUpdate(string siteid, DateTime lastupdate)
        {
            try
            {
                // Each of these wrappers calls GetUpdate separately. Calling CheckForUpdate,
                // GetChangeLog and GetUpdateURL in turn repeats the queries, and the answers can
                // differ if the server changes in between.
                ExternalClientSiteProductUpdate update = GetUpdate(siteid, lastupdate);
                return update == null ? null : update.ProductUpdate.VersionNumber;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the change log, if any, for the next client-site product update.
        /// Returns null if an update is not available.
        /// </summary>
        /// <param name="siteid"></param>
        /// <param name="lastupdate"></param>
        /// <returns></returns>
        public static string GetChangeLog(string siteid, DateTime lastupdate)
        {
            try
            {
                ExternalClientSiteProductUpdate update = GetUpdate(siteid, lastupdate);
                return update == null ? null : update.ProductUpdate.ChangeLog;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return null;
            }
        }

        //**************************************************************

        /// <summary>
        /// Returns the URL for the next update this client-site needs.
        /// Returns null if an update is not available.
        /// </summary>
        /// <param name="siteid">The site ID.</param>
        /// <param name="lastupdate">The date that the last update was applied. Call DateTime.MinValue to get all updates.</param>
        /// <returns></returns>
        public static string GetUpdateURL(string siteid, DateTime lastupdate)
        {
            try
            {
                ExternalClientSiteProductUpdate update = GetUpdate(siteid, lastupdate);
                // Picks the URL that matches the deployment style, the same field GetUpdate
                // required to be non-empty.
                return update == null ? null : IsNetworkDeployed ? update.ProductUpdate.ClickOnceDownloadURL : update.ProductUpdate.InstallerDownloadURL;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return null;
            }
        }

        //****************************************************************

        /// <summary>
        /// Downloads the file to the TEMP folder, extracts it and returns the installer to run, or the downloaded file if no installer was found.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string DownloadFile(string url, XafApplication Application)
        {
            try
            {
                //calculate local file name from the remote file name
                var finame = Path.Combine(Path.GetTempPath(), url.Substring(url.LastIndexOf('/')).Trim(new Char[] { ' ', '/' }));

                using (var webClient = new WebClient())
                using (var pf = new DownloadProgressForm())
                {
                    pf.StartPosition = FormStartPosition.CenterScreen;
                    pf.TopMost = true;
                    // The progress form is handed the WebClient before the download starts, so it
                    // sees the download from the beginning.
                    pf.SetDownloadClient(webClient);
                    pf.SetFileName(url);
                    // The download runs asynchronously while ShowDialog blocks. The dialog result
                    // decides whether to continue, and any other result falls through to return
                    // null.
                    webClient.DownloadFileAsync(new Uri(url), finame);
                    if (pf.ShowDialog() == DialogResult.OK)
                    {
                        // The downloaded file is always opened as a zip. A non-zip file throws,
                        // which shows the failure message and returns null.
                        using (var zip = new ZipFile(finame))
                        {
                            //create a random temp directory
                            string destpath = Path.Combine(Path.GetDirectoryName(finame), DateTime.Now.ToString("MMMMddyyyy-hhmmss"));
                            Directory.CreateDirectory(destpath);

                            // The zip is opened in the same temp folder as the extraction target.
                            zip.ExtractAll(destpath);

                            // array of files in the destination folder
                            string[] files = Directory.GetFiles(destpath, "*.msi");

                            //try an exe if we didn't find an msi
                            if (files.Length == 0)
                                files = Directory.GetFiles(destpath, "*.exe");


                            //if there was an msi or exe to run lets do that, otherwise lets just do the whole zip file plz
                            return files.Length > 0 ? files[0] : finame;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                (Application as WinApplication).GetUserChoice("The update failed to download. If the problem persists, please contact Fabrikam Labs.", MessageBoxButtons.OK);
                // The user is told first and the error is logged after. Both the catch and an
                // unconfirmed dialog end in the null return below.
                Tracing.Tracer.LogError(ex);
            }
            return null;
        }

        //**************************************************************************
        
        /// <summary>
        /// Returns the ID of the database as stored on the server. If a connection cannot be made or an error occurs, the local ID is returned.
        /// </summary>
        /// <param name="siteid">The site ID.</param>
        /// <param name="localDbId">The actual ID of the database.</param>
        /// <returns></returns>
        public static Guid GetOnlineDatabaseID(string siteid, Guid localDbId)
        {
            try
            {
                // Returns the server's stored database ID for the site. If no site matches,
                // reading client throws and the catch returns localDbId. An empty DatabaseID value
                // also throws here and falls back the same way.
                var svc = new OmegaUpdateServiceHelper(siteid);

                var client = (from x in svc.Service.ExternalClientSite
                              where x.SiteID == siteid
                              select x).FirstOrDefault();
                return client.DatabaseID.Value;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return localDbId;
            }
        }

        /// <summary>
        /// Called to determine if the client is in development
        /// mode.
        /// </summary>
        /// <param name="siteid">The client's site ID.</param>
        /// <returns></returns>
        public static bool IsDevelopmentMode(string siteid)
        {
            try
            {
                var svc = new OmegaUpdateServiceHelper(siteid);

                // A missing site and any error both give false, so development mode must be set
                // explicitly on the server.
                var client = (from x in svc.Service.ExternalClientSite
                              where x.SiteID == siteid
                              select x).FirstOrDefault();
                if (client == null)
                    return false;
                else
                    return Convert.ToBoolean(client.DevelopmentMode);
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Called to indicate that the database has been created by the client. Sets
        /// an ID on the server so that all future applications can share the database.
        /// </summary>
        /// <param name="siteid"></param>
        public static bool ActivateDatabase(string siteid, Guid id)
        {
            try
            {
                var svc = new OmegaUpdateServiceHelper(siteid);

                var client = (from x in svc.Service.ExternalClientSite
                              where x.SiteID == siteid
                              select x).FirstOrDefault();
                // The ID is written only while the server holds Guid.Empty, so the first caller to
                // activate claims the database. Later callers get false and can read the stored ID
                // with GetOnlineDatabaseID. An unknown site throws on client and also returns
                // false.
                if(client.DatabaseID != Guid.Empty)
                    return false;

                client.DatabaseID = id;
                svc.Service.UpdateObject(client);
                // Sends the new ID. The return of true means this call set it.
                svc.Service.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Creates a new activation object on the configuration server.
        /// </summary>
        /// <param name="siteid"></param>
        /// <param name="machine"></param>
        /// <returns></returns>
        public static bool CreateActivation(string siteid, string name, string machine, string version)
        {
            try
            {
                var svc = new OmegaUpdateServiceHelper(siteid);

                var client = (from x in svc.Service.ExternalClientSite
                              where x.SiteID == siteid
                              select x).FirstOrDefault();
                if (client == null)
                    return false;

                // Looks up an existing activation for this site and computer name, ignoring case.
                // Each machine has one record that is updated on every call instead of being
                // duplicated.
                ExternalClientSiteActivation activation = (from x in svc.Service.ExternalClientSiteActivation
                                                           where x.ClientSite.SiteID == siteid && 
                                                                x.ComputerName.ToUpper() == machine.ToUpper()
                                                           select x).FirstOrDefault();
                if (activation == null)
                {
                    // A new activation is added to its entity set and linked to the site through
                    // the ExternalClientSiteActivations relation. Both steps are queued and sent
                    // together by SaveChanges below.
                    activation = new ExternalClientSiteActivation();
                    svc.Service.AddToExternalClientSiteActivation(activation);
                    svc.Service.AddLink(client, "ExternalClientSiteActivations", activation);
                }

                // The activation date uses local time. The stored computer name takes the casing
                // of this call.
                activation.ActivationDate = DateTime.Now;
                activation.VersionNumber = version;
                activation.ComputerName = machine;
                activation.InternalIP = GetLocalIPAddress();
                svc.Service.UpdateObject(activation);
                svc.Service.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
                return false;
            }
        }


        /// <summary>
        /// Gets the local IP address of the device.
        /// </summary>
        /// <returns></returns>
        static string GetLocalIPAddress()
        {
            // Returns "?" when the host has no IPv4 address. Callers store this string as it is.
            string localIP = "?";
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                // Only IPv4 addresses are considered. The loop keeps overwriting, so with several
                // addresses the last one in the DNS list is returned.
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                }
            }
            return localIP;
        }
    }
}

/*
 * Stores and loads a per-application site ID and an encrypted connection string as a small XML
 * file. It also runs a setup wizard when that file is missing, unreadable or lacks a validated
 * site ID, or when setup is forced. The file lives either at a per-user path or at a public path.
 * In public mode the per-user path holds only a marker string that redirects reads to the public
 * file. Every read goes through ReadConfigurationFileCore, which parses the XML and checks a
 * stored MD5 hash of the site ID before accepting it; after the wizard saves, the user may upload
 * the written file by site ID.
 */
using System;
using DevExpress.XtraEditors;
using System.Xml;
using System.IO;
using MilaRix.Utils;
using OmegaSecurity;
using System.Windows.Input;
using System.Windows.Forms;

namespace OmegaConfigurationServerUtils.Utils
{
    public class ProgramConfigurationHelper
    {
        /// <summary>
        /// Cancel when the dialog is dismissed. Unchanged when no wizard ran, or when a prior file
        /// existed and its connection string matches the new one. Modified otherwise.
        /// </summary>
        public enum RunWizardResult
        {
            Cancel, Unchanged, Modified
        }

        /// <summary>
        /// Exact whole contents of the per-user file when the real settings live in the public
        /// file; ReadConfigurationFileCore compares the file text to it with plain string equality.
        /// </summary>
        public const string PUBLICPROXYSTRING = "Use Public Config File";

        public static RunWizardResult RunSetupWizard(string appname, string productid, bool force)
        {
            // Holding the left Ctrl key while this runs treats the file as missing, so the wizard
            // opens even over a good configuration.
            bool filesexist = File.Exists(ApplicationPathHelper.GetConnectionStringFilePath(appname)) && !Keyboard.IsKeyDown(Key.LeftCtrl);
            if (filesexist)
            {
                try
                {
                    // A file that yields no connection string counts as missing, for example a
                    // marker file whose public file does not exist.
                    if (GetConnectionString(appname) == null)
                    {
                        filesexist = false;
                    }
                }
                catch
                {
                    // Malformed XML makes parsing throw; only the per-user file is deleted here,
                    // so a broken public file is left in place.
                    File.Delete(ApplicationPathHelper.GetConnectionStringFilePath(appname));
                    filesexist = false;
                }
            }

            // : Check for valid site id.
            if (filesexist == false || force || String.IsNullOrEmpty(GetSiteID(appname)))
            {
                using (XtraForm dialog = new XtraForm())
                {
                    dialog.StartPosition = FormStartPosition.CenterScreen;
                    dialog.Size = new System.Drawing.Size(650, 600);
                    dialog.TopMost = true;

                    OmegaConfigurationServerUtils.Controls.SiteConfigurationWizard wizard = new OmegaConfigurationServerUtils.Controls.SiteConfigurationWizard(appname, productid);
                    wizard.Dock = System.Windows.Forms.DockStyle.Fill;
                    dialog.Controls.Add(wizard);

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // These must be read before WriteConfigurationFile overwrites the file,
                        // since they drive the upload prompt and the return value below.
                        string existingconnectionstring = GetConnectionString(appname);
                        string existingsiteid = GetSiteID(appname);

                        ProgramConfigurationHelper.WriteConfigurationFile(appname, wizard.GetSiteID(), wizard.GetConnectionString(), wizard.IsPublic);

                        // : Make sure we have a siteid. Otherwise we really have nothing to configure on the server.
                        if (String.IsNullOrEmpty(wizard.GetSiteID()) == false)
                        {
                            // On first setup existingsiteid is null, so any non-empty new site ID
                            // prompts. A changed connection string only prompts when an earlier
                            // one existed.
                            if (((existingconnectionstring != wizard.GetConnectionString() && existingconnectionstring != null) || existingsiteid != wizard.GetSiteID())
                                && XtraMessageBox.Show("Would you like to update your online configuration file?", "Update", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                            {
                                // Uploads the text of the file just written. In public mode that
                                // is the public path, because the per-user file then holds only
                                // the marker.
                                if(ConfigurationServiceHelper.SetConfigFileBySiteID(wizard.GetSiteID(), File.ReadAllText(wizard.IsPublic ? ApplicationPathHelper.GetPublicConnectionStringFilePath(appname) : ApplicationPathHelper.GetConnectionStringFilePath(appname))) == false)
                                {
                                    XtraMessageBox.Show("Your configuration could not be updated. It is possible that your Site ID is incorrect or that your Site ID has not been activated on the server.");
                                }
                            }
                        }

                        // Example: a prior file had connection string A, and the user keeps A but
                        // changes the site ID; the result is Unchanged. With no prior file the
                        // result is always Modified.
                        return filesexist && existingconnectionstring == wizard.GetConnectionString() ? RunWizardResult.Unchanged : RunWizardResult.Modified;
                    }
                    else
                    {
                        return RunWizardResult.Cancel;
                    }
                }
            }
            else
            {
                return RunWizardResult.Unchanged;
            }
        }

        /// <summary>
        /// Parsed file contents; fields stay null when no file is found. ReadConfigurationFileText
        /// never sets IsPublic, so it is false on every read.
        /// </summary>
        internal class ConfigFileDetails
        {
            public string SiteID { get; set; }
            public string ConnectionString { get; set; }
            public bool IsPublic { get; set; }
        }

        /// <summary>
        /// Reads, parses and decrypts the file again on every call. Exceptions from malformed XML
        /// reach the caller.
        /// </summary>
        public static string GetConnectionString(string appname)
        {
            ConfigFileDetails details = ReadConfigurationFile(appname);

            return details.ConnectionString;
        }

        /// <summary>
        /// Null when no file is found or when the stored Validation hash does not match the site
        /// ID.
        /// </summary>
        public static string GetSiteID(string appname)
        {
            ConfigFileDetails details = ReadConfigurationFile(appname);

            return details.SiteID;
        }

        private static string GetHash(string file)
        {
            return MD5Hashing.GetMd5Sum(file);
        }

        /// <summary>
        /// True only when the Validation node exists and its text equals the MD5 sum of siteid plus
        /// a fixed suffix. WriteConfigurationFileCore stores that same value.
        /// </summary>
        public static bool GenuineFile(string siteid, XmlNode node)
        {
            return node != null && GetHash(siteid + "@98851316") == node.InnerText;
        }

        private static void WriteConfigurationFileCore(string userfilepath, string publicfilepath, string siteid, string connectionstring, bool ispublic)
        {
            // Upper-casing before hashing keeps the stored SiteID and its Validation hash
            // consistent, so a later GenuineFile check on the stored text matches.
            siteid = String.IsNullOrEmpty(siteid) ? siteid : siteid.ToUpper();
            
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<configuration></configuration>");

            XmlNode rootNode = doc.SelectSingleNode("configuration");

            XmlNode siteIDNode = doc.CreateNode(XmlNodeType.Element, "SiteID", doc.NamespaceURI);
            siteIDNode.InnerText = siteid;

            XmlNode connectionNode = doc.CreateNode(XmlNodeType.Element, "ConnectionString", doc.NamespaceURI);
            // Stored encrypted; ReadConfigurationFileText reverses it with the matching decrypt
            // call.
            connectionNode.InnerText = ConnectionStringHelper.EncryptEntireConnectionString(connectionstring);

            XmlNode validationNode = doc.CreateNode(XmlNodeType.Element, "Validation", doc.NamespaceURI);
            validationNode.InnerText = GetHash(siteid + "@98851316");

            rootNode.AppendChild(siteIDNode);
            rootNode.AppendChild(connectionNode);
            rootNode.AppendChild(validationNode);

            // The XML goes to only one of the two paths, and its folder is created first so that
            // Save does not fail on a missing directory.
            string path = (ispublic) ? publicfilepath : userfilepath;
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }
            doc.Save(path);

            // In public mode the per-user file is overwritten with the marker, so this user's
            // reads follow to the public file instead of an older per-user copy.
            if (ispublic)
            {
                if (!Directory.Exists(Path.GetDirectoryName(userfilepath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(userfilepath));
                }
                if (File.Exists(userfilepath))
                {
                    File.Delete(userfilepath);
                }
                File.WriteAllText(userfilepath, PUBLICPROXYSTRING);
            }
        }

        private static void WriteConfigurationFile(string appname, string siteid, string connectionstring, bool ispublic)
        {
            WriteConfigurationFileCore(ApplicationPathHelper.GetConnectionStringFilePath(appname), ApplicationPathHelper.GetPublicConnectionStringFilePath(appname), siteid, connectionstring, ispublic);
        }

        /// <summary>
        /// The per-user file wins when present; if it holds the marker, the public file is read
        /// instead, and a missing public file gives empty details. The public file is read directly
        /// only when no per-user file exists.
        /// </summary>
        private static ConfigFileDetails ReadConfigurationFileCore(string userfilepath, string publicfilepath, string appname)
        {
            if (File.Exists(userfilepath))
            {
                string filetext = File.ReadAllText(userfilepath);
                if(filetext == PUBLICPROXYSTRING)
                {
                    if(File.Exists(publicfilepath))
                    {
                        filetext = File.ReadAllText(publicfilepath);
                    }
                    else
                    {
                        filetext = null;
                    }
                }
                if (filetext != null)
                {
                    return ReadConfigurationFileText(filetext);
                }
                else
                {
                    return new ConfigFileDetails();
                }
            }
            else if (File.Exists(publicfilepath))
            {
                return ReadConfigurationFileText(File.ReadAllText(publicfilepath));
            }
            else
            {
                return new ConfigFileDetails();
            }
        }

        private static ConfigFileDetails ReadConfigurationFile(string appname)
        {
            string userfilepath = ApplicationPathHelper.GetConnectionStringFilePath(appname);
            string publicfilepath = ApplicationPathHelper.GetPublicConnectionStringFilePath(appname);
            return ReadConfigurationFileCore(userfilepath, publicfilepath, appname);
        }

        /// <summary>
        /// Throws on text that is not well-formed XML, which RunSetupWizard catches. The connection
        /// string is returned either way, but the site ID only when the hash matches.
        /// </summary>
        internal static ConfigFileDetails ReadConfigurationFileText(string filedata)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(filedata);

            XmlNode siteIDNode = doc.SelectSingleNode("configuration/SiteID");
            XmlNode connectionNode = doc.SelectSingleNode("configuration/ConnectionString");

            if (ProgramConfigurationHelper.GenuineFile(siteIDNode.InnerText, doc.SelectSingleNode("configuration/Validation")))
            {
                return new ConfigFileDetails() { SiteID = siteIDNode.InnerText, ConnectionString = ConnectionStringHelper.DecryptEntireConnectionString(connectionNode.InnerText) };
            }
            else
            {
                return new ConfigFileDetails() { ConnectionString = ConnectionStringHelper.DecryptEntireConnectionString(connectionNode.InnerText) };
            }
        }
    }
}

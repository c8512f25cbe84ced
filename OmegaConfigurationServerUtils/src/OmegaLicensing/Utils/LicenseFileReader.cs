/*
 * Checks and parses licence text made of an XML License element followed by a signature. The check
 * recomputes a salted SHA-512 over the XML part and compares it with the trailing text. Only a
 * licence that passes is read, and every element with a key attribute becomes a dictionary entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace OmegaLicensing.Utils
{
    public class LicenseFileReader
    {
        public const string KEYEXPIRYDATE = "EXPIRYDATE";
        public const string KEYCOMPANYNAME = "COMPANYNAME";
        public const string KEYLICENSEFILEID = "ID";
        public const string STARTELEMENTNAME = "License";
        
        
        /// <summary>
        /// The same salt is used inside and around the signature hash, so changing it makes every
        /// existing licence fail the check.
        /// </summary>
        private const string Salt = "LICENSE_SALT_PLACEHOLDER";
               
        public Dictionary<string, string> GetKeyValuePairs(string licensedata)
        {
            if (!CheckIfFileIsValid(licensedata))
            {
                // Callers such as HasValidLicense treat this exception as "invalid licence".
                throw new InvalidProgramException("The license file is invalid");
            }

            Dictionary<string, string> kvp = new Dictionary<string, string>();
            string[] licenseparts = licensedata.Split(new string[] { "</" + STARTELEMENTNAME + ">" }, StringSplitOptions.None);

            // Splitting removes the closing tag, so it is put back to make the XML well-formed.
            // For example, "<License>…</License>SIG" splits into "<License>…" and "SIG".
            licenseparts[0] = licenseparts[0] + "</" + STARTELEMENTNAME + ">"; 

            byte[] byte_array = Encoding.UTF8.GetBytes(licenseparts[0]);

            using (MemoryStream stream = new MemoryStream())
            {               
                stream.Write(byte_array, 0, byte_array.Length);
                stream.Position = 0;
                using (XmlTextReader xr = new XmlTextReader(stream))
                {
                    // With no resolver, external entities and DTDs are not fetched.
                    xr.XmlResolver = null;
                    while (xr.Read())
                    {
                        if (xr.IsStartElement())
                        {
                            string key = xr.GetAttribute("key");
                            string value = xr.GetAttribute("value");
                            // Elements without a key are skipped, and a duplicate key makes Add
                            // throw.
                            if (key != null)
                                kvp.Add(key, value);
                        }
                    }
                }
            }

            return kvp;
        }

        public bool CheckIfFileIsValid(string licensefile)
        {
            string[] licenseparts = licensefile.Split(new string[] { "</" + STARTELEMENTNAME + ">" }, StringSplitOptions.None);
            
            // Exactly one closing tag is accepted; none or several make the file invalid.
            if (licenseparts.Length == 2)
            {
                licenseparts[0] = licenseparts[0] + "</" + STARTELEMENTNAME + ">"; 
                
                EncryptionHelper enh = new EncryptionHelper();
                // The signature is Base64(SHA-512(xml + Base64(SHA-512(Salt + Salt)) + Salt)).
                string newsignature = enh.Encrypt(licenseparts[0] + enh.Encrypt(Salt, Salt), Salt);
                // Line breaks are stripped so a wrapped signature still matches, and the
                // comparison is exact and case-sensitive.
                return newsignature == licenseparts[1].Replace(Environment.NewLine, "");
            }

            return false;
        }
    }
}

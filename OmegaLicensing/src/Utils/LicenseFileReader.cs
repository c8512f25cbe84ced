/*
 * Validates and parses license text made of one XML element named License followed by a signature
 * after its closing tag. CheckIfFileIsValid needs exactly one closing tag and recomputes the
 * signature from the XML part. GetKeyValuePairs runs that check first. It then copies the key and
 * value attributes of every element that has a key attribute into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MilaRix;
using OmegaLicensing.Models;
using System.Xml;
using System.IO;

namespace OmegaLicensing.Utils
{
    public class LicenseFileReader
    {
        #region KEYS THAT MUST BE AVAILABLE
        public const string KEYEXPIRYDATE = "EXPIRYDATE";
        public const string KEYCOMPANYNAME = "COMPANYNAME";
        public const string KEYLICENSEFILEID = "ID";

        #endregion
        public const string STARTELEMENTNAME = "License";

        public Dictionary<string, string> GetKeyValuePairs(string licensedata)
        {
            if (!CheckIfFileIsValid(licensedata))
            {
                throw new InvalidProgramException("The license file is invalid");
            }

            Dictionary<string, string> returnKVP = new Dictionary<string, string>();
            string text = licensedata;
            string[] licenseElement = text.Split(new string[] { "</" + STARTELEMENTNAME + ">" }, StringSplitOptions.None);
            // Split drops the closing tag, so it is appended again to give the XML reader a
            // complete element.
            licenseElement[0] = licenseElement[0] + "</" + STARTELEMENTNAME + ">";

            byte[] xmlByte = UTF8Encoding.UTF8.GetBytes(licenseElement[0]);
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(xmlByte, 0, xmlByte.Length);
                ms.Position = 0;
                using (XmlTextReader xmlTR = new XmlTextReader(ms))
                {
                    // With no resolver, external resources referenced by the text are not fetched.
                    xmlTR.XmlResolver = null;

                    while (xmlTR.Read())
                    {
                        if (xmlTR.IsStartElement())
                        {
                            string k = xmlTR.GetAttribute("key");
                            string val = xmlTR.GetAttribute("value");

                            if (k != null)
                            {
                                // Add throws on a repeated key, so each key may occur only once;
                                // an element without a value attribute stores null.
                                returnKVP.Add(k, val);
                            }
                        }
                    }
                }
            }
            return returnKVP;
        }
        const string Salt = "LICENSE_SALT_PLACEHOLDER";
        public bool CheckIfFileIsValid(string licensefile)
        {
            string text = licensefile;
            string[] lels = text.Split(
                       new string[] { "</" + STARTELEMENTNAME + ">" }, StringSplitOptions.None);
            if (lels.Length == 2)
            {
                lels[0] = lels[0] + "</" + STARTELEMENTNAME + ">";
                EncryptionHelper eh = new EncryptionHelper();

                // The expected signature hashes the XML part plus a fixed hash of Salt, again
                // salted with Salt. Line breaks in the trailing part are removed before comparing,
                // but any other whitespace must match exactly.
                string firstHash = eh.Encrypt(Salt, Salt);
                string verify = eh.Encrypt(lels[0] + firstHash, Salt);
                return (verify == lels[1].Replace(Environment.NewLine, ""));
            }
            return false;
        }

        
      
    }
}

/*
 * Converts connection strings between a stored form and a usable form: either the whole string is
 * encrypted or decrypted, or only the password value is swapped for an encrypted token marked with
 * +++. GetConnectionString decodes such a token and GetEncryptedString creates one. Both then
 * expand %NAME% tokens from the environment, so neither result contains those tokens.
 */
using System;
namespace MilaRix.Utils {
	public class ConnectionStringHelper {
        static String passPhrase = "PASSPHRASE_PLACEHOLDER";
        static String initVector = "IV_PLACEHOLDER16";
        public static String EncryptEntireConnectionString(String connectionstring)
        {
            RijndaelEnhanced rijndael = new RijndaelEnhanced(passPhrase, initVector);
String encryptedString = rijndael.Encrypt(connectionstring);
return encryptedString;
        }
        public static String DecryptEntireConnectionString(String connectiondata)
        {
            RijndaelEnhanced rijndael = new RijndaelEnhanced(passPhrase, initVector);
            
String decryptedString = rijndael.Decrypt(connectiondata);
return decryptedString;
        }
        public static string GetConnectionString(string connectionstring)
        {
            return GetConnectionString(connectionstring, false);
        }
        public static string GetEncryptedString(string connectionstring)
        {
            return GetConnectionString(connectionstring, true);
        }
        /// <summary>
        /// When encrypting, the string is decoded first, so a password already wrapped in +++
        /// returns to plain text before it is encrypted again. Replace swaps every occurrence of
        /// the old password text in the whole string.
        /// </summary>
        static string GetConnectionString(string connectionstring, bool encrypt)
        {
            string oldpassword = null;
            string newpassword = null;
            if (encrypt)
                connectionstring = ConnectionStringHelper.GetConnectionString(connectionstring);
            ConnectionStringHelper.GetPassword(connectionstring, ref oldpassword, ref newpassword, encrypt);
            if (newpassword != null && oldpassword!=null)
            {
                connectionstring = connectionstring.Replace(oldpassword, newpassword);
            }
            ReplaceEnvironmentVariables(ref connectionstring);
            return connectionstring;
        }

        /// <summary>
        /// Examines each ;-separated segment that begins with PASSWORD or PWD in any case, and the
        /// last match wins. Empty values are skipped, and in decode mode only values starting with
        /// +++ are touched.
        /// </summary>
        private static void GetPassword(string connectionstring, ref string oldpassword, ref string newpassword, bool encrypt)
        {
            string[] split = connectionstring.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (String s in split)
            {
                if (s.ToUpper().StartsWith("PASSWORD") || s.ToUpper().StartsWith("PWD"))
                {
                    String[] split2 = s.Split(new string[] { "=" }, StringSplitOptions.None);
                    if (split2[1] != "")
                    {
                        if (encrypt)
                        {
                            RijndaelEnhanced rijndael = new RijndaelEnhanced(passPhrase, initVector);
                            // Equals signs in the cipher text become the word equals, so the
                            // segment still splits into only key and value; the result is then
                            // wrapped in +++ markers.
                            string ecryptedString = rijndael.Encrypt(split2[1]).Replace("=", "equals");
                            newpassword = String.Format("+++{0}+++", ecryptedString);
                            oldpassword = split2[1];
                        }
                        else if (split2[1].StartsWith("+++"))
                        {
                            var value = s.Substring(s.IndexOf("=") + 1);
                            RijndaelEnhanced rijndael = new RijndaelEnhanced(passPhrase, initVector);
                            // Strips the three marker characters from each end and restores the
                            // equals signs: for +++abc+++ (length 9), Substring(3, 3) yields abc
                            // before decryption.
                            string decryptedString = (rijndael).Decrypt(value.Substring(3, value.Length - 6).Replace("equals", "="));
                            newpassword = decryptedString;
                            oldpassword = split2[1];
                        }
                    }
                }
            }
        }
        private static void ReplaceEnvironmentVariables(ref string connectionstring)
        {
            // Splitting on runs of % yields the pieces between markers, and each piece is looked
            // up as %piece%. COMMONAPPDATAFOLDER maps to the common application data folder; other
            // names are read from the environment, and an unset name is removed from the string.
            string[] env = System.Text.RegularExpressions.Regex.Split(connectionstring, "%*%");
            foreach (string value in env)
            {
                string searched = string.Format("%{0}%", value);
                if (connectionstring.Contains(searched))
                {
                    if (searched.ToUpper() == "%COMMONAPPDATAFOLDER%")
                    {
                        connectionstring = connectionstring.Replace(searched, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                    }
                    else
                    {
                        string replace = Environment.GetEnvironmentVariable(value);
                        connectionstring = connectionstring.Replace(searched, replace);
                    }
                }
            }
        }
    }
}

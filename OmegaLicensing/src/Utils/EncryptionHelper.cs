/*
 * Produces a one-way fingerprint. Data and salt are joined, encoded as UTF-8, hashed with SHA-512
 * and returned as Base64, so equal inputs always give the same 88-character string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace OmegaLicensing.Utils
{
    public class EncryptionHelper
    {
        public string Encrypt(string data, string saltstring )
        {
            byte[] passwordHash = UTF8Encoding.UTF8.GetBytes(data + saltstring);
            string returnstring = null;
            using (SHA512Managed sha512HashString = new SHA512Managed())
            {
                byte[] hash = sha512HashString.ComputeHash(passwordHash);
                returnstring =  Convert.ToBase64String(hash);
            }
            return returnstring;
        }
    }
}

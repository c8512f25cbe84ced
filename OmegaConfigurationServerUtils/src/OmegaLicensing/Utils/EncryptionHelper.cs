/*
 * Appends the salt to the text, hashes the result with SHA-512 and returns it as Base64. This is
 * one-way, so callers compare results rather than decrypting.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace OmegaLicensing.Utils
{
    public class EncryptionHelper
    {
        public string  Encrypt(string data,string saltstring)
        {
            byte[] datatobyte = System.Text.Encoding.UTF8.GetBytes(data + saltstring);
            string endata = null;
            using (var sha = new SHA512Managed())
            {
                byte[] hash = sha.ComputeHash(datatobyte);
                // A 64-byte hash always encodes to 88 characters.
                endata = Convert.ToBase64String(hash);
                return endata;
            }
        }
    }
}

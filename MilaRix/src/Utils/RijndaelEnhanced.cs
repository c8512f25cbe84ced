/*
 * Encrypts and decrypts strings with one key and initialization vector, both fixed at
 * construction. Text is UTF-8 before encryption and Base64 after it. Decrypt only reverses Encrypt
 * when it is given the same pass phrase and vector. Each call builds and disposes its own Rijndael
 * transform, so an instance keeps only the two byte arrays.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MilaRix.Utils
{
    /// <summary>
    /// Symmetric encryption of text with a key derived from a pass phrase and a 16-character
    /// initialization vector; the cipher text is Base64.
    /// </summary>
    public class RijndaelEnhanced
    {
        private readonly byte[] key;
        private readonly byte[] initVector;

        public RijndaelEnhanced(string passPhrase, string initVector)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 always gives 32 bytes, so any pass phrase becomes a 256-bit key.
                key = sha.ComputeHash(Encoding.UTF8.GetBytes(passPhrase));
            }
            // The vector's ASCII bytes must number 16, the Rijndael default block size, or
            // creating the transform throws.
            this.initVector = Encoding.ASCII.GetBytes(initVector);
        }

        public string Encrypt(string plainText)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(plainText);
            using (Rijndael rijndael = Rijndael.Create())
            using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, initVector))
            {
                // TransformFinalBlock pads with the default PKCS7 mode, so the cipher text is a
                // whole number of 16-byte blocks.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public string Decrypt(string cipherText)
        {
            byte[] bytes = Convert.FromBase64String(cipherText);
            using (Rijndael rijndael = Rijndael.Create())
            using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, initVector))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}

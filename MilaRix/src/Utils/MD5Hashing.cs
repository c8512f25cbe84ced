/*
 * Hashes a string's UTF-8 bytes, or the contents of a file, with MD5 and writes the 16-byte digest
 * as 32 lower-case hexadecimal characters. Both public methods create and dispose their own MD5
 * instance, so calls share no state.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MilaRix.Utils
{
    /// <summary>
    /// MD5 sums as lower-case hexadecimal text.
    /// </summary>
    public static class MD5Hashing
    {
        public static string GetMd5Sum(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        public static string GetMD5ChecksumForFile(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                return ToHex(md5.ComputeHash(stream));
            }
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in hash)
            {
                // The x2 format pads each byte to two digits; for example, byte 10 gives 0a, which
                // keeps the text at a fixed length.
                result.Append(b.ToString("x2"));
            }
            return result.ToString();
        }
    }
}

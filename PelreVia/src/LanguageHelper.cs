/*
 * Command words and the <EOF> terminator of the text protocol sent to the print server, with UTF-8
 * conversion used for socket traffic and for the XML text in Serializer.
 */
using System.Text;

namespace PelreVia
{
    public class LanguageHelper
    {
        public const string PAIRREQUEST = "PAIRINGCODE";
        public const string PRINTERLISTREQUEST = "GETPRINTERS";
        /// <summary>
        /// Sent after each request; GetResponse reads until it appears, then removes it.
        /// </summary>
        public const string ENDOFFILE = "<EOF>";
        public const string PRINTREQUEST = "PRINTDOCUMENT";
        public const string REGISTERPRINTER = "REGISTERPRINTERS";
        public const string UNREGISTERPRINTER = "UNREGISTERPRINTERS";

        public static byte[] ConvertToBytes(string text)
        {
            byte[] stringintobytes = System.Text.Encoding.UTF8.GetBytes(text);
            return stringintobytes;
        }

        public static string ConvertToString(byte[] data, int index, int count)
        {
            string translatedbytes = System.Text.Encoding.UTF8.GetString(data, index, count);
            return translatedbytes;
        }
    }
}

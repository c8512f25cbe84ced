/*
 * Client for the print server: each public call opens a fresh TCP connection, wraps it in TLS
 * authenticated against Hostname, sends one request ending in <EOF>, reads the reply up to <EOF>,
 * then disposes the connection. Requests take the form command:DatabaseID plus further
 * colon-separated fields. GetPairingCode returns the reply text and GetPrinters parses it as XML.
 * Print runs a two-step exchange on one connection: a header, a yes/no reply, the raw document
 * bytes, then a final yes/no reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using PelreVia.Models;

namespace PelreVia
{
    /// <summary>
    /// Owns the socket and TLS stream of one request, so that a using block releases both.
    /// </summary>
    class SSLConnection : IDisposable
    {
        public TcpClient Client { get; set; }

        public SslStream SSL { get; set; }

        public void Dispose()
        {
            if (Client != null && Client.Connected == true)
            {
                Client.Close();
                Client = null;
            }
            if (SSL != null)
            {
                SSL.Dispose();
                SSL = null;
            }
        }

        public void Write(string data)
        {
            Write(LanguageHelper.ConvertToBytes(data));
        }

        public void Write(byte[] data)
        {
            SSL.Write(data);
        }
    }

    public class NordeVelPrintingServerConnector
    {
        #region private methods
        private Guid DatabaseID { get; set; }

        private string Hostname { get; set; }

        private int Port { get; set; }

        public NordeVelPrintingServerConnector(Guid databaseid, string hostname, int port)
        {
            DatabaseID = databaseid;
            Hostname = hostname;
            Port = port;
        }

        private SSLConnection GetSSLStream()
        {
            TcpClient client = new TcpClient();

            client.Connect(Hostname, Port);

            // The false argument lets disposing the TLS stream also close the network stream; the
            // callback decides whether the server certificate is accepted.
            SslStream ssl = new SslStream(client.GetStream(), false, VerifyServerCertificate);

            // Blocks for the handshake and throws if it fails or the certificate is rejected.
            ssl.AuthenticateAsClient(Hostname);

            SSLConnection sslconnection = new SSLConnection();
            sslconnection.Client = client;
            sslconnection.SSL = ssl;

            return sslconnection;
        }

        private string GetResponse(SslStream stream)
        {
            string response = "";
            List<byte> received = new List<byte>();
            // Stops at the terminator, or when Read returns 0 because the peer closed; decoding
            // the whole buffer on each pass keeps a UTF-8 character that is split across reads
            // intact.
            while (response.Contains(LanguageHelper.ENDOFFILE) == false)
            {
                // All bytes received so far are decoded together. For example, two reads of 5000
                // and 12 bytes are decoded as one run of 5012 bytes.
                byte[] serverres = new byte[5000];
                int servercount = stream.Read(serverres, 0, serverres.Length);
                if (servercount <= 0)
                {
                    break;
                }
                received.AddRange(serverres.Take(servercount));
                response = LanguageHelper.ConvertToString(received.ToArray(), 0, received.Count);
            }
            // Every <EOF> in the text is removed, so a reply cut off by a closed connection is
            // returned as is.
            return response.Replace(LanguageHelper.ENDOFFILE, "");
        }

        private string GetServerResponse(string request)
        {
            request = request + LanguageHelper.ENDOFFILE;
            string response = null;
            using (SSLConnection stream = this.GetSSLStream())
            {
                stream.Write(request);
                response = this.GetResponse(stream.SSL);
            }

            return response;
        }

        private Boolean VerifyServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Any chain, name or availability error rejects the certificate and makes the
            // handshake fail.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        #endregion 

        public string GetPairingCode()
        {
            return this.GetServerResponse(string.Format("{0}:{1}", LanguageHelper.PAIRREQUEST, DatabaseID));
        }

        public List<PrinterDetails> GetPrinters()
        {
            List<PrinterDetails> printers = new List<PrinterDetails>();

            string document = this.GetServerResponse(string.Format("{0}:{1}", LanguageHelper.PRINTERLISTREQUEST, DatabaseID));

            // An empty reply gives an empty list rather than a parse error; printers from all
            // connections are merged, duplicates included.
            if (string.IsNullOrEmpty(document) == false)
            {
                SourceApplication sa = PelreVia.Models.Serializer.Deserialize<SourceApplication>(document);

                foreach (PrinterConnection connection in sa.Connections)
                {
                    printers.AddRange(connection.Printers);
                }
            }

            return printers;
        }

        public Boolean Print(PrinterDetails printer, Byte[] document)
        {
            // Only the ID is used; a null printer throws before any connection is made.
            return this.Print(printer.PrinterID, document);
        }

        public Boolean Print(Guid printerid, Byte[] document)
        {
            string response;
            using (SSLConnection stream = this.GetSSLStream())
            {
                // For example, a 1024-byte document sends PRINTDOCUMENT:<database ID>:<printer
                // ID>:1024<EOF>.
                stream.Write(string.Format("{0}:{1}:{2}:{3}", LanguageHelper.PRINTREQUEST, DatabaseID, printerid, document.Length) + LanguageHelper.ENDOFFILE);

                response = this.GetResponse(stream.SSL);

                // Convert.ToBoolean accepts True or False in any case and throws FormatException
                // for other text, such as an empty reply.
                if (Convert.ToBoolean(response))
                {
                    // The document bytes go out with no terminator after them; the final reply is
                    // parsed the same way.
                    stream.Write(document);
                    response = this.GetResponse(stream.SSL);
                    return Convert.ToBoolean(response);
                }
                else
                {
                    return false;
                }
            }
        }
    }
}

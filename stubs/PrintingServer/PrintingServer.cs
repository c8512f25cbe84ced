// Stand-in for the printing server that PelreVia's NordeVelPrintingServerConnector talks to over
// TCP with TLS, which can't be had here: a small working replacement on 127.0.0.1, written from
// what the connector sends and reads. Each connection carries one request ending in the end
// marker; the server hands out pairing codes, lists the printers that its settings name, and
// stores each printed document in its documents folder.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using PelreVia;
using PelreVia.Models;

namespace PrintingServer
{
    public class PrintingServer : IDisposable
    {
        readonly TcpListener listener;
        readonly X509Certificate2 certificate;
        readonly string documentsFolder;
        readonly PrinterConnection connection = new PrinterConnection { ConnectorID = Guid.NewGuid() };
        readonly Dictionary<Guid, SourceApplication> applications = new Dictionary<Guid, SourceApplication>();

        /// <summary>A server on 127.0.0.1 (port 0: any free port) for the named printers.</summary>
        public PrintingServer(int port, X509Certificate2 certificate, IEnumerable<string> printerNames, string documentsFolder)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.certificate = certificate;
            this.documentsFolder = documentsFolder;
            foreach (string name in printerNames)
                connection.Printers.Add(new PrinterDetails { PrinterID = IdOf(name), Name = name, PrinterPath = Path.Combine(documentsFolder, name) });
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>A printer keeps its id from one start to the next: it is made from its name.</summary>
        static Guid IdOf(string name)
        {
            using (MD5 md5 = MD5.Create()) return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); }
                    catch (SocketException) { return; }
                    catch (ObjectDisposedException) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Stop();

        void Serve(TcpClient client)
        {
            using (client)
            using (SslStream ssl = new SslStream(client.GetStream()))
            {
                ssl.AuthenticateAsServer(certificate);
                string[] request = ReadRequest(ssl).Split(':');
                Guid database = Guid.Parse(request[1]);
                switch (request[0])
                {
                    case LanguageHelper.PAIRREQUEST:
                        Reply(ssl, Pair(database));
                        break;
                    case LanguageHelper.PRINTERLISTREQUEST:
                        Reply(ssl, Serializer.Serialize(Application(database)));
                        break;
                    case LanguageHelper.PRINTREQUEST:
                        Print(ssl, Guid.Parse(request[2]), int.Parse(request[3]));
                        break;
                }
            }
        }

        SourceApplication Application(Guid database)
        {
            lock (applications)
            {
                if (!applications.TryGetValue(database, out SourceApplication application))
                {
                    application = new SourceApplication { DatabaseID = database };
                    application.Connections.Add(connection);
                    applications[database] = application;
                }
                return application;
            }
        }

        string Pair(Guid database)
        {
            byte[] random = new byte[4];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create()) generator.GetBytes(random);
            PairingCode code = new PairingCode((BitConverter.ToUInt32(random, 0) % 1000000).ToString("D6"));
            SourceApplication application = Application(database);
            lock (application) application.PairingCodes.Add(code);
            return code.Code;
        }

        /// <summary>Answers whether the printer is known; if so, takes the document's bytes and stores them in the printer's folder.</summary>
        void Print(SslStream ssl, Guid printerId, int length)
        {
            PrinterDetails printer = connection.Printers.FirstOrDefault(p => p.PrinterID == printerId);
            Reply(ssl, (printer != null).ToString());
            if (printer == null) return;
            byte[] document = new byte[length];
            for (int read = 0; read < length;)
            {
                int count = ssl.Read(document, read, length - read);
                if (count <= 0) return;
                read += count;
            }
            Directory.CreateDirectory(printer.PrinterPath);
            File.WriteAllBytes(Path.Combine(printer.PrinterPath, DateTime.Now.ToString("yyyyMMdd-HHmmss-") + Guid.NewGuid() + ".prn"), document);
            Reply(ssl, true.ToString());
        }

        static string ReadRequest(SslStream ssl)
        {
            MemoryStream received = new MemoryStream();
            byte[] buffer = new byte[5000];
            string text = "";
            while (!text.Contains(LanguageHelper.ENDOFFILE))
            {
                int count = ssl.Read(buffer, 0, buffer.Length);
                if (count <= 0) break;
                received.Write(buffer, 0, count);
                text = LanguageHelper.ConvertToString(received.GetBuffer(), 0, (int)received.Length);
            }
            return text.Replace(LanguageHelper.ENDOFFILE, "");
        }

        static void Reply(SslStream ssl, string text)
        {
            ssl.Write(LanguageHelper.ConvertToBytes(text + LanguageHelper.ENDOFFILE));
            ssl.Flush();
        }

        /// <summary>Starts the server that App.config describes and runs until Enter is pressed.</summary>
        static void Main()
        {
            var settings = ConfigurationManager.AppSettings;
            var certificate = new X509Certificate2(settings["Certificate"], settings["CertificatePassword"]);
            using (var server = new PrintingServer(int.Parse(settings["Port"]), certificate, settings["Printers"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), settings["DocumentsFolder"]))
            {
                server.Start();
                Console.WriteLine("Printing server on 127.0.0.1:{0}; press Enter to stop.", server.Port);
                Console.ReadLine();
            }
        }
    }
}

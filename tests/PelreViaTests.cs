using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using PelreVia;
using Xunit;

namespace Tests.Printing
{
    /// <summary>The stand-in printing server on a free port of 127.0.0.1, with a new certificate that this machine's Mono trusts
    /// while the tests run.</summary>
    public sealed class PrintingServerFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "printing-" + Guid.NewGuid().ToString("N"));
        readonly string trusted;
        public readonly PrintingServer.PrintingServer Server;

        static string OpenSsl(string arguments)
        {
            var start = new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        public PrintingServerFixture()
        {
            Directory.CreateDirectory(Folder);
            string pem = Path.Combine(Folder, "server.pem"), key = Path.Combine(Folder, "server.key"), pfx = Path.Combine(Folder, "server.pfx");
            OpenSsl($"req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=127.0.0.1/O=test-{Guid.NewGuid():N} -addext subjectAltName=IP:127.0.0.1 -keyout \"{key}\" -out \"{pem}\"");
            OpenSsl($"pkcs12 -export -in \"{pem}\" -inkey \"{key}\" -out \"{pfx}\" -passout pass:test -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            // Mono's TLS trusts the certificates of this folder, filed under their subject hash (the subject is new each run).
            string trust = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
            Directory.CreateDirectory(trust);
            trusted = Path.Combine(trust, OpenSsl($"x509 -noout -subject_hash -in \"{pem}\"") + ".0");
            File.Copy(pem, trusted, true);
            Server = new PrintingServer.PrintingServer(0, new X509Certificate2(pfx, "test"), new[] { "Front Desk", "Office" }, Path.Combine(Folder, "Printed"));
            Server.Start();
        }

        public NordeVelPrintingServerConnector Connector(Guid database) => new NordeVelPrintingServerConnector(database, "127.0.0.1", Server.Port);

        public void Dispose()
        {
            Server.Dispose();
            File.Delete(trusted);
            Directory.Delete(Folder, true);
        }
    }

    public class PelreViaTests : IClassFixture<PrintingServerFixture>
    {
        readonly PrintingServerFixture server;
        public PelreViaTests(PrintingServerFixture server) { this.server = server; }

        // The server hands out a pairing code for the database.
        [Fact]
        public void PairingCodeComesFromTheServer()
        {
            Assert.Matches("^[0-9]{6}$", server.Connector(Guid.NewGuid()).GetPairingCode());
        }

        // The server lists the printers that its settings name.
        [Fact]
        public void PrintersComeFromTheServer()
        {
            var printers = server.Connector(Guid.NewGuid()).GetPrinters();
            Assert.Equal(new[] { "Front Desk", "Office" }, printers.Select(p => p.Name));
            Assert.Equal(printers[0].PrinterID, server.Connector(Guid.NewGuid()).GetPrinters()[0].PrinterID);
        }

        // A reply longer than one read keeps the letters whose bytes the reads split.
        [Fact]
        public void LongNonAsciiPrinterNameComesWhole()
        {
            string name = "Büro " + new string('€', 2500);
            using (var other = new PrintingServer.PrintingServer(0, new X509Certificate2(Path.Combine(server.Folder, "server.pfx"), "test"), new[] { name }, server.Folder))
            {
                other.Start();
                Assert.Equal(name, new NordeVelPrintingServerConnector(Guid.NewGuid(), "127.0.0.1", other.Port).GetPrinters().Single().Name);
            }
        }

        // A document sent to a known printer is stored by the server (True); an unknown printer gives False.
        [Fact]
        public void PrintSendsTheDocumentToThePrinter()
        {
            var connector = server.Connector(Guid.NewGuid());
            var office = connector.GetPrinters().Single(p => p.Name == "Office");
            var document = Enumerable.Range(0, 12000).Select(i => (byte)i).ToArray();
            Assert.True(connector.Print(office, document));
            Assert.Equal(document, File.ReadAllBytes(Directory.GetFiles(office.PrinterPath).Single()));
            Assert.False(connector.Print(Guid.NewGuid(), document));
        }
    }
}

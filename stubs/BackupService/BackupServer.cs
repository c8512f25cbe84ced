// Stand-in for the offsite backup web service (SOAP over HTTP on 127.0.0.1): opens a session for a
// number of parts, stores each uploaded part, joins them into the named file in its folder, checks
// the joined file's MD5 against the one sent and records the e-mail notice instead of sending it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BackupService
{
    public class BackupServer : IDisposable
    {
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, SortedDictionary<int, byte[]>> sessions = new Dictionary<string, SortedDictionary<int, byte[]>>();
        readonly Thread thread;

        /// <summary>Serves http://127.0.0.1:port/ and keeps the joined files in the folder.</summary>
        public BackupServer(int port, string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            Url = "http://127.0.0.1:" + port + "/BackupService.asmx";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public string Url { get; }
        public string Folder { get; }
        /// <summary>The notices that would have been e-mailed: address, file name, whether the checksum matched.</summary>
        public List<string> Notices { get; } = new List<string>();
        /// <summary>The sessions closed so far.</summary>
        public int Closed { get; private set; }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                string reply;
                try
                {
                    var call = XDocument.Load(context.Request.InputStream).Root.Element(XName.Get("Body", Soap)).Elements().First();
                    reply = Envelope(call.Name.Namespace, call.Name.LocalName, Answer(call));
                    context.Response.StatusCode = 200;
                }
                catch (Exception e)
                {
                    reply = new XDocument(new XElement(XName.Get("Envelope", Soap), new XElement(XName.Get("Body", Soap),
                        new XElement(XName.Get("Fault", Soap), new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message))))).ToString();
                    context.Response.StatusCode = 500;
                }
                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static string Envelope(XNamespace ns, string method, object result) =>
            new XDocument(new XElement(XName.Get("Envelope", Soap), new XElement(XName.Get("Body", Soap),
                new XElement(ns + (method + "Response"), result == null ? null : new XElement(ns + (method + "Result"), result))))).ToString();

        object Answer(XElement call)
        {
            string Arg(string name) => (string)call.Elements().First(e => e.Name.LocalName == name);
            lock (sessions)
            {
                switch (call.Name.LocalName)
                {
                    case "Open":
                        return null;
                    case "Initiate":
                        string key = Guid.NewGuid().ToString("N");
                        sessions.Add(key, new SortedDictionary<int, byte[]>());
                        return key;
                    case "UploadFile":
                        sessions[Arg("key")][int.Parse(Arg("index"))] = Convert.FromBase64String(Arg("data"));
                        return null;
                    case "FinalizeAndEmail":
                        string path = Path.Combine(Folder, Path.GetFileName(Arg("fileName")));
                        using (var file = File.Create(path))
                            foreach (var part in sessions[Arg("key")].Values) file.Write(part, 0, part.Length);
                        bool match = string.Equals(Md5(path), Arg("md5"), StringComparison.OrdinalIgnoreCase);
                        Notices.Add(Arg("email") + ": " + Path.GetFileName(path) + (match ? " received" : " checksum mismatch"));
                        return match ? "true" : "false";
                    case "Close":
                        sessions.Remove(Arg("key"));
                        Closed++;
                        return null;
                    default:
                        throw new InvalidOperationException("Unknown call " + call.Name.LocalName);
                }
            }
        }

        static string Md5(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
                return string.Concat(md5.ComputeHash(stream).Select(b => b.ToString("x2")));
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}

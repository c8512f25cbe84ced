// A small working replacement for the vendor's online update service, which can't be had here: an HTTP listener
// on this machine answering the OData (Atom) requests of OmegaConfigurationServerUtils's client (OmegaUpdateServiceService) from the rows
// kept in one XML data file. It never hands out a licence file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace OmegaUpdateService
{
    /// <summary>
    /// Unlike a full OData service, this one writes only Atom XML and answers only whole-set GETs,
    /// entity POSTs, MERGE and POSTs to collection $links, keeping every row in memory and
    /// rewriting the whole data file after each change.
    /// </summary>
    public static class Program
    {
        /// <summary>Arguments: the port (8731, as DALMERO.Win's OmegaUpdateServiceUrl setting) and the data file (Data.xml beside the program).</summary>
        public static void Main(string[] args)
        {
            var server = new UpdateServer(args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data.xml"));
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 8731);
            Console.WriteLine("Omega update service at " + server.Prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    /// <summary>A member of an entity set: a primitive (Edm type), a reference to another set, or a collection of another set whose Inverse refers back.</summary>
    sealed class Member
    {
        public string Name, Type, Target, Inverse;
    }

    sealed class Row
    {
        public string Set;
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public Guid Oid => (Guid)Values["Oid"];
        public object Get(string name) => Values.TryGetValue(name, out var v) ? v : null;
    }

    sealed class ServiceException : Exception
    {
        public readonly HttpStatusCode Status;
        public ServiceException(HttpStatusCode status, string message) : base(message) { Status = status; }
    }

    public sealed class UpdateServer : IDisposable
    {
        static readonly XNamespace Atom = "http://www.w3.org/2005/Atom", D = "http://schemas.microsoft.com/ado/2007/08/dataservices", M = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";

        // "Name:EdmType", "Name>TargetSet" or "Name*TargetSet.Inverse".
        static readonly Dictionary<string, Member[]> Sets = new[]
        {
            "ExternalClientSite Oid:Guid SiteID:String Configuration>ExternalClientSiteConfiguration DatabaseID:Guid DevelopmentMode:Boolean ExternalClientSiteActivations*ExternalClientSiteActivation.ClientSite",
            "ExternalClientSiteConfiguration Oid:Guid Data:String LastUpdatedBy:String",
            "ExternalLicenseFile Oid:Guid ClientSite>ExternalClientSite LastModifiedDate:DateTime Data:String",
            "ExternalClientSiteReportUpdate Oid:Guid ClientSite>ExternalClientSite LastModifiedDate:DateTime ReportUpdate>ExternalReportUpdate",
            "ExternalReportUpdate Oid:Guid ReportID:Guid Data:String LastModifiedDate:DateTime ReportFormat:String",
            "ExternalProduct Oid:Guid StaticID:String",
            "ExternalProductUpdate Oid:Guid Product>ExternalProduct VersionNumber:String CreatedDate:DateTime ClickOnceDownloadURL:String InstallerDownloadURL:String ChangeLog:String",
            "ExternalUpdateScript Oid:Guid CreatedDate:DateTime Order:Int32 MinimumVersion>ExternalProductUpdate Data:String UpdateID:String Description:String",
            "ExternalClientSiteUpdateScript Oid:Guid CreatedDate:DateTime LastModifiedDate:DateTime DeletedDate:DateTime ExternalUpdateScript>ExternalUpdateScript ClientSite>ExternalClientSite",
            "ExternalClientSiteProductUpdate Oid:Guid ClientSite>ExternalClientSite LastModifiedDate:DateTime ProductUpdate>ExternalProductUpdate",
            "ExternalClientSiteActivation Oid:Guid ClientSite>ExternalClientSite ActivationDate:DateTime VersionNumber:String ComputerName:String InternalIP:String",
        }.Select(line => line.Split(' ')).ToDictionary(p => p[0], p => p.Skip(1).Select(m =>
        {
            var parts = Regex.Match(m, @"^(\w+)([:>*])(\w+)(?:\.(\w+))?$").Groups;
            return parts[2].Value == ":" ? new Member { Name = parts[1].Value, Type = parts[3].Value }
                : new Member { Name = parts[1].Value, Target = parts[3].Value, Inverse = parts[4].Success ? parts[4].Value : null };
        }).ToArray());

        readonly string file;
        readonly List<Row> rows = new List<Row>();
        readonly HashSet<string> cookies = new HashSet<string>();
        HttpListener listener;

        public string Prefix { get; private set; }

        public UpdateServer(string file)
        {
            this.file = file;
            foreach (var e in XElement.Load(file).Elements())
            {
                var row = new Row { Set = e.Name.LocalName };
                foreach (var member in Sets[row.Set])
                    row.Values[member.Name] = member.Inverse != null ? null : Parse(member, (string)e.Attribute(member.Name));
                rows.Add(row);
            }
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(Prefix = "http://127.0.0.1:" + port + "/OmegaUpdateService.svc/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    Handle(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener?.Close();

        void Save()
        {
            new XElement("OmegaUpdateService", rows.Select(r => new XElement(r.Set,
                r.Values.Where(v => v.Value != null).Select(v => new XAttribute(v.Key, Format(v.Value)))))).Save(file);
        }

        static object Parse(Member member, string text)
        {
            if (text == null) return null;
            switch (member.Type)
            {
                case "String": return text;
                case "Boolean": return XmlConvert.ToBoolean(text);
                case "Int32": return XmlConvert.ToInt32(text);
                case "DateTime": return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
                default: return new Guid(text);
            }
        }

        static string Format(object value) =>
            value is DateTime d ? XmlConvert.ToString(d, XmlDateTimeSerializationMode.RoundtripKind) : value is bool b ? XmlConvert.ToString(b) : Convert.ToString(value, CultureInfo.InvariantCulture);

        // The site has no licence file here, and none comes from this replacement.
        IEnumerable<Row> Rows(string set) => set == "ExternalLicenseFile" ? Enumerable.Empty<Row>() : rows.Where(r => r.Set == set);

        Row Find(string set, Guid oid) => Rows(set).FirstOrDefault(r => r.Oid == oid) ?? throw new ServiceException(HttpStatusCode.NotFound, "Resource not found.");

        internal object Navigate(Row row, string member)
        {
            var m = Sets[row.Set].FirstOrDefault(x => x.Name == member) ?? throw new ServiceException(HttpStatusCode.BadRequest, "No property " + member + " on " + row.Set);
            if (m.Target == null) return row.Get(member);
            if (m.Inverse != null) return Rows(m.Target).Where(r => Equals(r.Get(m.Inverse), row.Oid)).ToList();
            return row.Get(member) is Guid key ? Rows(m.Target).FirstOrDefault(r => r.Oid == key) : null;
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                string path = Uri.UnescapeDataString(request.Url.AbsolutePath).Substring(new Uri(Prefix).AbsolutePath.Length);
                if (path == "GetAuthorizationCookie")
                {
                    string site = Literal(request.QueryString["name"]) as string;
                    if (!Rows("ExternalClientSite").Any(r => string.Equals((string)r.Get("SiteID"), site, StringComparison.OrdinalIgnoreCase)))
                        throw new ServiceException(HttpStatusCode.Unauthorized, "Unauthorized access.");
                    string cookie = Guid.NewGuid().ToString("N");
                    cookies.Add(cookie);
                    Write(response, HttpStatusCode.OK, new XElement(D + "GetAuthorizationCookie", cookie), "application/xml");
                    return;
                }
                if (path.StartsWith("Downloads/"))
                {
                    string download = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), "Downloads", Path.GetFileName(path));
                    if (!File.Exists(download)) throw new ServiceException(HttpStatusCode.NotFound, "Resource not found.");
                    response.ContentType = "application/octet-stream";
                    byte[] bytes = File.ReadAllBytes(download);
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                    response.Close();
                    return;
                }
                if (request.Headers["userCookie"] == null || !cookies.Contains(request.Headers["userCookie"]))
                    throw new ServiceException(HttpStatusCode.Unauthorized, "Unauthorized access.");

                var match = Regex.Match(path, @"^(\w+)(?:\((?:guid'([^']+)')?\))?(?:/(\$count|\$links/\w+))?$");
                string set = match.Groups[1].Value;
                if (!match.Success || !Sets.ContainsKey(set)) throw new ServiceException(HttpStatusCode.NotFound, "Resource not found.");
                Row keyed = match.Groups[2].Success ? Find(set, new Guid(match.Groups[2].Value)) : null;
                string tail = match.Groups[3].Value;

                // A GET of one entity by key gets 405 here, as do PUT and DELETE, where OData
                // serves them; a path naming a member after the key gets 404.
                if (request.HttpMethod == "GET" && keyed == null)
                {
                    var found = Query(set, request.QueryString);
                    if (tail == "$count")
                    {
                        Write(response, HttpStatusCode.OK, found.Count().ToString(CultureInfo.InvariantCulture));
                        return;
                    }
                    var expand = Expansions(request.QueryString["$expand"]);
                    Write(response, HttpStatusCode.OK, new XElement(Atom + "feed", new XAttribute(XNamespace.Xml + "base", Prefix),
                        new XAttribute(XNamespace.Xmlns + "d", D), new XAttribute(XNamespace.Xmlns + "m", M),
                        new XElement(Atom + "id", Prefix + set), new XElement(Atom + "title", set), new XElement(Atom + "updated", Now()),
                        found.Select(r => Entry(r, expand))), "application/atom+xml;charset=utf-8");
                }
                else if (request.HttpMethod == "POST" && keyed == null)
                {
                    var row = new Row { Set = set };
                    foreach (var member in Sets[set]) row.Values[member.Name] = null;
                    Assign(row, XElement.Load(request.InputStream));
                    if (row.Oid == Guid.Empty) row.Values["Oid"] = Guid.NewGuid();
                    rows.Add(row);
                    Save();
                    response.AddHeader("Location", Prefix + set + "(guid'" + row.Oid + "')");
                    Write(response, HttpStatusCode.Created, Entry(row, null, true), "application/atom+xml;type=entry;charset=utf-8");
                }
                else if (request.HttpMethod == "MERGE" && keyed != null && tail.Length == 0)
                {
                    Guid oid = keyed.Oid;
                    Assign(keyed, XElement.Load(request.InputStream));
                    keyed.Values["Oid"] = oid;
                    Save();
                    Write(response, HttpStatusCode.NoContent, null);
                }
                else if (request.HttpMethod == "POST" && keyed != null && tail.StartsWith("$links/"))
                {
                    var member = Sets[set].FirstOrDefault(m => m.Name == tail.Substring(7) && m.Inverse != null) ?? throw new ServiceException(HttpStatusCode.BadRequest, "No link " + tail);
                    var target = Regex.Match(XElement.Load(request.InputStream).Value, @"\(guid'([^']+)'\)$");
                    Find(member.Target, new Guid(target.Groups[1].Value)).Values[member.Inverse] = keyed.Oid;
                    Save();
                    Write(response, HttpStatusCode.NoContent, null);
                }
                else throw new ServiceException(HttpStatusCode.MethodNotAllowed, "Not supported: " + request.HttpMethod + " " + path);
            }
            catch (Exception ex)
            {
                var status = ex is ServiceException se ? se.Status : HttpStatusCode.BadRequest;
                try
                {
                    Write(response, status, new XElement(M + "error", new XElement(M + "code"),
                        new XElement(M + "message", new XAttribute(XNamespace.Xml + "lang", "en-US"), ex.Message)), "application/xml");
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Only $filter, $orderby and $top are applied; $skip, $select, $inlinecount and $format,
        /// which OData honours, are ignored here.
        /// </summary>
        IEnumerable<Row> Query(string set, System.Collections.Specialized.NameValueCollection query)
        {
            IEnumerable<Row> found = Rows(set).ToList();
            if (query["$filter"] != null)
            {
                var filter = new Filter(this, query["$filter"]).Parse();
                found = found.Where(r => Equals(filter(r), true));
            }
            if (query["$orderby"] != null)
            {
                IOrderedEnumerable<Row> ordered = null;
                foreach (var key in query["$orderby"].Split(','))
                {
                    var parts = key.Trim().Split(' ');
                    Func<Row, object> value = r => Filter.Path(this, r, parts[0]);
                    bool descending = parts.Length > 1 && parts[1] == "desc";
                    ordered = ordered == null
                        ? (descending ? found.OrderByDescending(value, Filter.Comparer) : found.OrderBy(value, Filter.Comparer))
                        : (descending ? ordered.ThenByDescending(value, Filter.Comparer) : ordered.ThenBy(value, Filter.Comparer));
                }
                found = ordered;
            }
            if (query["$top"] != null) found = found.Take(int.Parse(query["$top"]));
            return found.ToList();
        }

        static Dictionary<string, object> Expansions(string expand)
        {
            var tree = new Dictionary<string, object>();
            foreach (var path in (expand ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var level = tree;
                foreach (var name in path.Trim().Split('/'))
                {
                    if (!level.TryGetValue(name, out var next)) level[name] = next = new Dictionary<string, object>();
                    level = (Dictionary<string, object>)next;
                }
            }
            return tree;
        }

        static string Now() => XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc);

        XElement Entry(Row row, Dictionary<string, object> expand, bool root = false)
        {
            string self = row.Set + "(guid'" + row.Oid + "')";
            var entry = new XElement(Atom + "entry", new XElement(Atom + "id", Prefix + self), new XElement(Atom + "title"),
                new XElement(Atom + "updated", Now()), new XElement(Atom + "author", new XElement(Atom + "name")),
                new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("title", row.Set), new XAttribute("href", self)));
            if (root) entry.Add(new XAttribute(XNamespace.Xml + "base", Prefix), new XAttribute(XNamespace.Xmlns + "d", D), new XAttribute(XNamespace.Xmlns + "m", M));
            foreach (var member in Sets[row.Set].Where(m => m.Target != null))
            {
                var link = new XElement(Atom + "link", new XAttribute("rel", D.NamespaceName + "/related/" + member.Name),
                    new XAttribute("type", "application/atom+xml;type=" + (member.Inverse != null ? "feed" : "entry")),
                    new XAttribute("title", member.Name), new XAttribute("href", self + "/" + member.Name));
                if (expand != null && expand.TryGetValue(member.Name, out var nested))
                {
                    var related = Navigate(row, member.Name);
                    var inner = (Dictionary<string, object>)nested;
                    link.Add(new XElement(M + "inline", related is List<Row> list
                        ? new XElement(Atom + "feed", new XElement(Atom + "id", Prefix + self + "/" + member.Name), new XElement(Atom + "title"), new XElement(Atom + "updated", Now()), list.Select(r => Entry(r, inner)))
                        : related is Row one ? Entry(one, inner) : null));
                }
                entry.Add(link);
            }
            entry.Add(new XElement(Atom + "content", new XAttribute("type", "application/xml"), new XElement(M + "properties",
                Sets[row.Set].Where(m => m.Target == null).Select(m =>
                {
                    object value = row.Get(m.Name);
                    return new XElement(D + m.Name, m.Type == "String" ? null : new XAttribute(M + "type", "Edm." + m.Type),
                        value == null ? new XAttribute(M + "null", "true") : null, value == null ? null : Format(value));
                }))));
            return entry;
        }

        void Assign(Row row, XElement entry)
        {
            foreach (var e in entry.Descendants(M + "properties").Elements())
            {
                var member = Sets[row.Set].FirstOrDefault(m => m.Name == e.Name.LocalName && m.Target == null);
                if (member != null) row.Values[member.Name] = (string)e.Attribute(M + "null") == "true" ? null : Parse(member, e.Value);
            }
        }

        static void Write(HttpListenerResponse response, HttpStatusCode status, object body, string contentType = "text/plain")
        {
            response.StatusCode = (int)status;
            response.AddHeader("DataServiceVersion", "1.0;");
            if (body != null)
            {
                byte[] bytes = new UTF8Encoding(false).GetBytes(body is XElement x ? new XDeclaration("1.0", "utf-8", "yes") + Environment.NewLine + x.ToString(SaveOptions.DisableFormatting) : (string)body);
                response.ContentType = contentType;
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            response.Close();
        }

        internal static object Literal(string text)
        {
            if (text == null || text == "null") return null;
            var typed = Regex.Match(text, @"^(\w*)'((?:[^']|'')*)'$");
            if (typed.Success)
            {
                string value = typed.Groups[2].Value.Replace("''", "'");
                switch (typed.Groups[1].Value)
                {
                    case "": return value;
                    case "datetime": return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.RoundtripKind);
                }
            }
            throw new ServiceException(HttpStatusCode.BadRequest, "Unsupported literal " + text);
        }
    }
}

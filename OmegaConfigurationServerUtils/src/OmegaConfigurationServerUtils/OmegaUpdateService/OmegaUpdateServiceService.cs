/*
 * A DataServiceContext for the update service that exposes one query per entity set and a way to
 * add activations. The constructor bridges the framework's SendingRequest event to
 * SendingRequest2, whose handlers set headers on the outgoing request through RequestMessage. The
 * Execute overload builds a GET URI from an operation path and literal-encoded parameters, then
 * hands it to the base Execute. UriOperationParameter turns each argument into URI literal syntax.
 */
namespace OmegaConfigurationServerUtils.OmegaUpdateService {
    using System.Data.Services.Client;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System;
    
    /// <summary>
    /// Client context of the vendor's online update service, which can't be had here; it talks to
    /// whatever address the OmegaUpdateServiceUrl setting names. The framework's data services
    /// client lacks SendingRequest2 and the operation overload of Execute, so they are added here.
    /// </summary>
    public class OmegaUpdateServiceService : DataServiceContext {
        
        public OmegaUpdateServiceService(Uri serviceRoot) : base(serviceRoot) {
            // Runs for every request. SendingRequest2 handlers get a RequestMessage that wraps
            // this request's header collection, so SetHeader changes the request about to be sent.
            // Nothing happens when no handler is attached.
            this.SendingRequest += (sender, e) => {
                if ((this.SendingRequest2 != null)) {
                    this.SendingRequest2(this, new SendingRequest2EventArgs(new RequestMessage(e.RequestHeaders)));
                }
            };
        }
        
        public event EventHandler<SendingRequest2EventArgs> SendingRequest2;
        
        /// <summary>
        /// Calls a service operation; the parameters go into the query string as URI literals.
        /// </summary>
        public System.Collections.Generic.IEnumerable<T> Execute<T>(Uri requestUri, string httpMethod, bool singleResult, params UriOperationParameter[] operationParameters) {
            // Only GET is handled, and the check is case-sensitive, so get also throws. Any other
            // method throws NotSupportedException with the method as its message.
            if ((httpMethod != "GET")) {
                throw new NotSupportedException(httpMethod);
            }
            // Each parameter becomes name=literal, with only the literal escaped. For example,
            // ("siteId", "O'Neil") gives the literal 'O''Neil' before escaping, and ("count", 3)
            // gives count=3.
            string query = string.Join("&", operationParameters.Select(p => p.Name + "=" + Uri.EscapeDataString(p.ToLiteral())));
            // A relative path is joined to BaseUri with exactly one slash between them, whether or
            // not BaseUri ends in one; an absolute URI is used as given.
            string uri = requestUri.IsAbsoluteUri ? requestUri.AbsoluteUri : this.BaseUri.AbsoluteUri.TrimEnd('/') + "/" + requestUri.OriginalString;
            // With no parameters, the URI stays as it is. Otherwise the parameters follow a
            // question mark, or an ampersand when the URI already has a query.
            return this.Execute<T>(new Uri((query.Length == 0) ? uri : (uri + (uri.Contains("?") ? "&" : "?") + query)));
        }
        
        public DataServiceQuery<ExternalClientSite> ExternalClientSite {
            get {
                // Each get creates a fresh query for the named set, so filters added to an earlier
                // query never carry over.
                return base.CreateQuery<ExternalClientSite>("ExternalClientSite");
            }
        }
        public DataServiceQuery<ExternalLicenseFile> ExternalLicenseFile {
            get {
                return base.CreateQuery<ExternalLicenseFile>("ExternalLicenseFile");
            }
        }
        public DataServiceQuery<ExternalClientSiteReportUpdate> ExternalClientSiteReportUpdate {
            get {
                return base.CreateQuery<ExternalClientSiteReportUpdate>("ExternalClientSiteReportUpdate");
            }
        }
        public DataServiceQuery<ExternalProductUpdate> ExternalProductUpdate {
            get {
                return base.CreateQuery<ExternalProductUpdate>("ExternalProductUpdate");
            }
        }
        public DataServiceQuery<ExternalClientSiteUpdateScript> ExternalClientSiteUpdateScript {
            get {
                return base.CreateQuery<ExternalClientSiteUpdateScript>("ExternalClientSiteUpdateScript");
            }
        }
        public DataServiceQuery<ExternalClientSiteProductUpdate> ExternalClientSiteProductUpdate {
            get {
                return base.CreateQuery<ExternalClientSiteProductUpdate>("ExternalClientSiteProductUpdate");
            }
        }
        public DataServiceQuery<ExternalClientSiteActivation> ExternalClientSiteActivation {
            get {
                return base.CreateQuery<ExternalClientSiteActivation>("ExternalClientSiteActivation");
            }
        }
        public void AddToExternalClientSiteActivation(ExternalClientSiteActivation externalClientSiteActivation) {
            // Queues the activation as added to the context; it reaches the service when the
            // context's changes are saved.
            base.AddObject("ExternalClientSiteActivation", externalClientSiteActivation);
        }
    }
    
    public class UriOperationParameter {
        
        /// <summary>
        /// Name and Value can't change once constructed, since their setters are private.
        /// </summary>
        public UriOperationParameter(string name, object value) {
            this.Name = name;
            this.Value = value;
        }
        
        public string Name { get; private set; }
        
        public object Value { get; private set; }
        
        /// <summary>
        /// Null gives null, and strings are single-quoted with inner quotes doubled. Bools are
        /// written lower-case, where Convert.ToString would give True. Everything else uses the
        /// invariant culture, so 1.5 stays 1.5 in any locale.
        /// </summary>
        internal string ToLiteral() {
            if ((this.Value == null)) {
                return "null";
            }
            if ((this.Value is string)) {
                return "'" + ((string)this.Value).Replace("'", "''") + "'";
            }
            if ((this.Value is bool)) {
                return ((bool)this.Value) ? "true" : "false";
            }
            return Convert.ToString(this.Value, CultureInfo.InvariantCulture);
        }
    }
    
    public class SendingRequest2EventArgs : EventArgs {
        
        public SendingRequest2EventArgs(RequestMessage requestMessage) {
            this.RequestMessage = requestMessage;
        }
        
        public RequestMessage RequestMessage { get; private set; }
    }
    
    public class RequestMessage {
        
        /// <summary>
        /// The request's own header collection, held by reference as passed in.
        /// </summary>
        private readonly WebHeaderCollection headers;
        
        public RequestMessage(WebHeaderCollection headers) {
            this.headers = headers;
        }
        
        public void SetHeader(string headerName, string headerValue) {
            // Replaces any value already set for that header.
            this.headers[headerName] = headerValue;
        }
    }
}

/*
 * Builds an OData client for the update service from the address in app settings and logs in as
 * the given site as soon as it is constructed. The password is a hash derived from the site ID.
 * The returned cookie is kept and added as a userCookie header to every later request through the
 * SendingRequest2 hook, so Service only works once construction has succeeded.
 */
using OmegaConfigurationServerUtils.OmegaUpdateService;
using System;
using System.Configuration;
using System.Data.Services.Client;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace OmegaConfigurationServerUtils.Utils
{
    internal sealed class OmegaUpdateServiceHelper
    {
        private OmegaUpdateServiceService svc;
        string SiteID;
        string authCookie = string.Empty;
        public OmegaUpdateServiceHelper(string siteid)
        {
            SiteID = siteid;
            CreateContext();
        }

        private void CreateContext()
        {
            svc = new OmegaUpdateServiceService(new Uri(ConfigurationManager.AppSettings["OmegaUpdateServiceUrl"]));
            svc.IgnoreResourceNotFoundException = true;
            // The hook is attached before the login call, so the login request also carries the
            // header, still empty at that point.
            svc.SendingRequest2 += Svc_SendingRequest2;

            UriOperationParameter sitename = new UriOperationParameter("name", SiteID);
            UriOperationParameter sitepassword = new UriOperationParameter("password", CalculateMD5Hash(SiteID));
            UriOperationParameter isadmin = new UriOperationParameter("admin", false);
            // Single throws unless the response holds exactly one value.
            var cookie = svc.Execute<string>(new Uri("GetAuthorizationCookie", UriKind.Relative), "GET", true, sitename, sitepassword, isadmin).Single();

            authCookie = cookie;
        }

        private void Svc_SendingRequest2(object sender, SendingRequest2EventArgs e)
        {
            e.RequestMessage.SetHeader("userCookie", authCookie);
        }

        protected string CalculateMD5Hash(string args)
        {
            // A fixed suffix is appended and the whole string lowercased, so site IDs differing
            // only in case give the same password.
            string fullS = args + "HASH_SALT_PLACEHOLDER"; ;

            fullS = fullS.ToLower();

            MD5 md5 = MD5.Create();//create a new instance of MD5CryptoServiceProvider

            byte[] b = Encoding.ASCII.GetBytes(fullS);

            byte[] hash = md5.ComputeHash(b);

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                // "X2" writes each byte as two uppercase hex digits, so the 16-byte MD5 gives a
                // 32-character string.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        public OmegaUpdateServiceService Service
        {
            get { return svc; }
        }
    }
}

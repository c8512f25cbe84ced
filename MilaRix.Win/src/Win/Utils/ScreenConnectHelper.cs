/*
 * Starts or joins a remote session: it asks the site's session handler for a reply, appends that
 * reply to the host or client application URL, and opens the result through ClickOnce.
 */
using System;
using System.Diagnostics;
using System.Net;

namespace MilaRix.Win.Utils {
    public class ScreenConnectHelper {
        public string SiteURL { get; set; }
        public string PluginFolder { get; set; }
        public string HostApplicationURL { get; set; }
        public string ClientApplicationURL { get; set; }

        public void CreateAndJoinCodeSessionAsHost(string code, string username) {
            // With PluginFolder "p", code "c" and user "u" this gives
            // {SiteURL}/p/CreateSession.ashx?Tag=c&User=u; an empty PluginFolder drops the "p/"
            // segment.
            string site = string.Format("{0}/{1}CreateSession.ashx?Tag={2}&User={3}",SiteURL,string.IsNullOrEmpty(PluginFolder)?null:PluginFolder+"/",code,username);
            
                WebClient web = new WebClient();
            web.Credentials = new NetworkCredential("USERNAME","YOUR PASSWORD");
            string reply = web.DownloadString(site);
                web.Dispose();
            
            LaunchClickOnceApplication(ComposeLaunchUrl(HostApplicationURL, reply));
        }
        
        public void JoinCodeSessionAsClient(string code) {
            string site = string.Format("{0}/{1}JoinSession.ashx?Tag={2}",SiteURL,string.IsNullOrEmpty(PluginFolder)?null:PluginFolder+"/",code);
            string reply;
            WebClient web = new WebClient();
                reply = web.DownloadString(site);
                web.Dispose();
            LaunchClickOnceApplication(ComposeLaunchUrl(ClientApplicationURL, reply));
        }
        private static string ComposeLaunchUrl(string baseUrl, string reply) {
            Uri baseUri = new Uri(baseUrl, UriKind.Absolute);
            // The reply is appended to the base as plain text; the result must keep the base's
            // scheme and server, compared case-insensitively, or InvalidOperationException is
            // thrown before anything launches.
            Uri target = new Uri(baseUrl + reply, UriKind.Absolute);
            if (Uri.Compare(target, baseUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) != 0)
                throw new InvalidOperationException("The session reply does not point to the configured application.");
            return target.AbsoluteUri;
        }
        private void LaunchClickOnceApplication(string url) {
            // Hands the URL to the ClickOnce shim through rundll32 and does not wait for the
            // started process.
            Process.Start("rundll32.exe", "dfshim.dll,ShOpenVerbApplication " + url);
        }
    }
}

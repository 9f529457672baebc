// Stand-in for the native download engine AlnoZa.HttpVideoDownloader: where the video site is and how its
// pages are read. The setting VIDEO_SITE_URL (environment) points links at the local site stand-in
// (stubs/VideoSite/site.py); links on that host or on the video site's own host names go there.
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace AlnoZa.HttpVideoDownloader
{
    internal static class VideoSite
    {
        private static readonly string[] SiteHosts = { "youtube.com", "www.youtube.com", "m.youtube.com" };

        internal static Uri BaseUri
        {
            get { return new Uri(Environment.GetEnvironmentVariable("VIDEO_SITE_URL") ?? "http://127.0.0.1:8017"); }
        }

        /// <summary>The link sent to the site stand-in, or null when the link is not one of the site's.</summary>
        internal static Uri Map(string url)
        {
            Uri uri;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri)
                || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return null;
            Uri site = BaseUri;
            if (uri.Host == site.Host && uri.Port == site.Port)
                return uri;
            if (Array.IndexOf(SiteHosts, uri.Host.ToLowerInvariant()) < 0)
                return null;
            return new Uri(site, uri.PathAndQuery);
        }

        internal static HttpWebRequest CreateRequest(Uri uri, IWebProxy proxy)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Proxy = proxy;
            request.Timeout = 30000;
            return request;
        }

        /// <summary>Reads a page; a missing page throws NoFile with the site's message in errorBox.</summary>
        internal static string GetPage(string url, IWebProxy proxy, ref string errorBox)
        {
            Uri uri = Map(url);
            if (uri == null)
                throw new VideoSiteException(VideoSiteException.SiteNotAvailable);
            try
            {
                using (WebResponse response = CreateRequest(uri, proxy).GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    return reader.ReadToEnd();
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response == null || response.StatusCode != HttpStatusCode.NotFound)
                    throw new VideoSiteException(VideoSiteException.HttpRequestFailed);
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    errorBox = Find(reader.ReadToEnd(), "<div class=\"error\">(.*?)</div>");
                throw new VideoSiteException(VideoSiteException.NoFile);
            }
        }

        internal static string Query(Uri uri, string name)
        {
            Match match = Regex.Match(uri.Query, "[?&]" + name + "=([^&]*)");
            return match.Success ? Uri.UnescapeDataString(match.Groups[1].Value.Replace('+', ' ')) : string.Empty;
        }

        internal static string Find(string page, string pattern)
        {
            Match match = Regex.Match(page, pattern, RegexOptions.Singleline);
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : string.Empty;
        }

        internal static string Absolute(string href)
        {
            return new Uri(BaseUri, WebUtility.HtmlDecode(href)).ToString();
        }

        /// <summary>The user's proxy; every request goes through it (also to this machine's site stand-in).</summary>
        internal static IWebProxy MakeProxy(string address, string user, string password)
        {
            if (string.IsNullOrEmpty(address))
                return null;
            SiteProxy proxy = new SiteProxy { Address = new Uri(address.Contains("://") ? address : "http://" + address) };
            if (!string.IsNullOrEmpty(user))
                proxy.Credentials = new NetworkCredential(user, password);
            return proxy;
        }

        private class SiteProxy : IWebProxy
        {
            public Uri Address;

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination)
            {
                return Address;
            }

            public bool IsBypassed(Uri host)
            {
                return false;
            }
        }
    }
}

// Stand-in for the native download engine AlnoZa.HttpVideoDownloader: the playlist part (link types, a
// playlist's or user's title and links), read over HTTP from the site stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace AlnoZa.HttpVideoDownloader
{
    public delegate void _IYoutubePlayListEvents_ProgressEventHandler(int linksFound);

    public class CYoutubePlayListClass : VideoSiteClient
    {
        private string title = string.Empty;
        private readonly List<string> urls = new List<string>();
        private readonly List<string> titles = new List<string>();
        private readonly List<double> durations = new List<double>();

        public event _IYoutubePlayListEvents_ProgressEventHandler Progress;

        /// <summary>The link's kind (YouTubeFunctions.UrlType), from the link alone.</summary>
        public int GetTypeW(string url)
        {
            Uri uri = VideoSite.Map(url);
            if (uri == null)
                return -1;
            string[] path = uri.AbsolutePath.Trim('/').Split('/');
            if (path.Length == 1 && path[0] == "watch" && VideoSite.Query(uri, "v") != "")
                return VideoSite.Query(uri, "list") == "" ? 0 : 3;
            if (path.Length == 1 && path[0] == "playlist" && VideoSite.Query(uri, "list") != "")
                return 1;
            if (path[0] == "user" && path.Length == 2)
                return 0x100;
            if (path[0] == "user" && path.Length == 3)
                switch (path[2])
                {
                    case "videos": return 0x101;
                    case "playlists": return 0x102;
                    case "favorites": return 0x103;
                }
            return -2;
        }

        /// <summary>Reads a playlist (also the list of a video-in-playlist link) or a user's list.</summary>
        public void OpenW(string url)
        {
            cancelRequested = false;
            errorBox = string.Empty;
            urls.Clear();
            titles.Clear();
            durations.Clear();
            int type = GetTypeW(url);
            if (type == 3)
            {
                Uri uri = VideoSite.Map(url);
                url = new Uri(uri, "/playlist?list=" + Uri.EscapeDataString(VideoSite.Query(uri, "list"))).ToString();
            }
            else if (type < 0 || type == 0)
                throw new VideoSiteException(VideoSiteException.SiteNotAvailable);
            string page = VideoSite.GetPage(url, proxy, ref errorBox);
            title = VideoSite.Find(page, "<title>(.*?)</title>");
            string pattern = type == 0x102 ? "<a class=\"playlist\" href=\"([^\"]+)\"()>(.*?)</a>"
                : "<a class=\"video\" href=\"([^\"]+)\" data-duration=\"([0-9.]*)\">(.*?)</a>";
            foreach (Match link in Regex.Matches(page, pattern))
            {
                double duration;
                double.TryParse(link.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out duration);
                urls.Add(VideoSite.Absolute(link.Groups[1].Value));
                titles.Add(WebUtility.HtmlDecode(link.Groups[3].Value));
                durations.Add(duration);
                if (Progress != null)
                    Progress(urls.Count);
                if (cancelRequested)
                    throw new VideoSiteException(VideoSiteException.Cancelled);
            }
        }

        public string GetTitle()
        {
            return title;
        }

        public int GetLinksCount()
        {
            return urls.Count;
        }

        public string GetLinkURL(int index)
        {
            return urls[index];
        }

        public string GetLinkTitle(int index)
        {
            return titles[index];
        }

        public double GetLinkDuration(int index)
        {
            return durations[index];
        }
    }
}

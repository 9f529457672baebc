// Stand-in for the native download engine AlnoZa.HttpVideoDownloader: the video part (a watch page's
// title, duration and the media for the requested quality), read over HTTP from the site stand-in.
// SaveW, its progress event and cancel of the download are in CHttpVideoDownloadClass.Save.cs.
using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace AlnoZa.HttpVideoDownloader
{
    public partial class CHttpVideoDownloadClass : VideoSiteClient
    {
        private string page;
        internal string MediaUrl;

        /// <summary>The quality asked for (YouTubeFunctions.VideoType): mp4 types need an mp4 file, the others flv.</summary>
        public int videoFileCurrent;
        public int EnableMT;

        public string Title { get; private set; }
        public double Duration { get; private set; }
        public int Size { get; private set; }

        internal HttpWebRequest CreateRequest(string url)
        {
            return VideoSite.CreateRequest(new Uri(url), proxy);
        }

        /// <summary>Reads the watch page: title and duration.</summary>
        public void PreOpenW(string url)
        {
            cancelRequested = false;
            errorBox = string.Empty;
            page = VideoSite.GetPage(url, proxy, ref errorBox);
            Title = VideoSite.Find(page, "<title>(.*?)</title>");
            double duration;
            double.TryParse(VideoSite.Find(page, "<meta name=\"duration\" content=\"([0-9.]+)\""), NumberStyles.Float, CultureInfo.InvariantCulture, out duration);
            Duration = duration;
        }

        /// <summary>Reads the watch page and picks the media of the requested quality; none throws NoLink.</summary>
        public void OpenW(string url)
        {
            PreOpenW(url);
            int type = videoFileCurrent;
            string format = type == 2 || type == 3 || type == 6 || type == 7 ? "mp4" : "flv";
            foreach (Match media in Regex.Matches(page, "<a class=\"media\" data-format=\"(\\w+)\" data-size=\"(\\d+)\" href=\"([^\"]+)\""))
            {
                if (media.Groups[1].Value != format)
                    continue;
                MediaUrl = VideoSite.Absolute(media.Groups[3].Value);
                Size = int.Parse(media.Groups[2].Value);
                return;
            }
            throw new VideoSiteException(VideoSiteException.NoLink);
        }
    }
}

// Stand-in for the native download engine AlnoZa.HttpVideoDownloader: the engine's error, raised with the
// codes that YouTubeFunctions.ParseException reads ("#" + code).
using System;

namespace AlnoZa.HttpVideoDownloader
{
    public class VideoSiteException : Exception
    {
        public const long NoFile = 80000001;
        public const long HttpRequestFailed = 80000002;
        public const long SiteNotAvailable = 80000003;
        public const long Cancelled = 80000005;
        public const long NoLink = 80000006;

        public VideoSiteException(long code) : base("#" + code)
        {
        }
    }
}

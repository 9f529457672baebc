// Stand-in for the native download engine AlnoZa.HttpVideoDownloader: what its video and playlist classes
// share (the proxy, cancel, the last error text).
using System.Net;

namespace AlnoZa.HttpVideoDownloader
{
    public abstract class VideoSiteClient
    {
        internal IWebProxy proxy;
        internal string errorBox = string.Empty;
        internal volatile bool cancelRequested;

        public void SetProxy(string address, string user, string password)
        {
            proxy = VideoSite.MakeProxy(address, user, password);
        }

        public void CancelProcess()
        {
            cancelRequested = true;
        }

        public string GetErrorBox()
        {
            return errorBox;
        }
    }
}

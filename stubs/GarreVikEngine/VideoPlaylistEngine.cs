/*
 * Stand-in for the native playlist engine (the COM class VideoPlaylistClass, which cannot be
 * created under Mono). Open reads the playlist page at the URL (http(s) on this machine, or a file
 * URL) on a worker thread and takes its items: the links of the page, or its lines that are URLs.
 * Progress (percent of items read) and Complete reach the advised sinks of its connection point;
 * its events are handed to 001's own event provider, as the COM runtime does for the real class.
 * Item properties: "url"; playlist properties: "count".
 */
namespace AlnoZa.GarreVik
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Threading;

    public class VideoPlaylistEngine : EngineConnectionPointContainer, VideoPlaylist
    {
        internal static readonly Guid EventsIid = new Guid("6C941808-12ED-4FC5-9147-16D21D265BD1");
        private readonly _IVideoPlaylistEvents_Event events;
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly List<Dictionary<string, string>> items = new List<Dictionary<string, string>>();
        private Thread worker;

        public VideoPlaylistEngine() : base(EventsIid)
        {
            events = new _IVideoPlaylistEvents_EventProvider(this);
        }

        public event _IVideoPlaylistEvents_ProgressEventHandler Progress { add { events.Progress += value; } remove { events.Progress -= value; } }
        public event _IVideoPlaylistEvents_CompleteEventHandler Complete { add { events.Complete += value; } remove { events.Complete -= value; } }

        public void Open(string sURL)
        {
            if (OpenEx(sURL) != 0)
                throw new ArgumentException(GetLastErrorMessage(), "sURL");
        }

        public uint OpenEx(string bstrUrl)
        {
            Uri uri;
            if (!Uri.TryCreate(bstrUrl, UriKind.Absolute, out uri))
                return SetError(TInternalErrorCode.INTERNAL_ERROR_INVALID_URL, "Invalid URL: " + bstrUrl);
            WaitForOpenComplete();
            lock (items)
                items.Clear();
            worker = new Thread(() => Read(uri)) { IsBackground = true };
            worker.Start();
            return SetError(TInternalErrorCode.INTERNAL_ERROR_NONE, "");
        }

        public void Close()
        {
            WaitForOpenComplete();
            lock (items)
                items.Clear();
        }

        public void WaitForOpenComplete()
        {
            Thread t = worker;
            if (t != null)
                t.Join();
        }

        public void SetProperty(string bstrName, string bstrValue) { lock (properties) properties[bstrName] = bstrValue; }

        public string GetProperty(string bstrName)
        {
            if (bstrName == "count")
                lock (items)
                    return items.Count.ToString();
            string value;
            lock (properties)
                return properties.TryGetValue(bstrName, out value) ? value : null;
        }

        public void SetPropertyForPlaylistItem(uint nPlaylistItemIndex, string bstrName, string bstrValue) { lock (items) items[(int)nPlaylistItemIndex][bstrName] = bstrValue; }

        public string GetPropertyForPlaylistItem(uint nPlaylistItemIndex, string bstrName)
        {
            string value;
            lock (items)
                return items[(int)nPlaylistItemIndex].TryGetValue(bstrName, out value) ? value : null;
        }

        public uint GetLastErrorCodeForPlaylistItem(uint nPlaylistItemIndex) { return 0; }
        public string GetLastErrorMessageForPlaylistItem(uint nPlaylistItemIndex) { return ""; }

        private void Read(Uri uri)
        {
            try
            {
                WebRequest request = CreateRequest(uri);
                string page;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    page = reader.ReadToEnd();
                List<string> links = new List<string>();
                foreach (Match m in Regex.Matches(page, "href=\"([^\"]+)\""))
                    links.Add(new Uri(uri, m.Groups[1].Value).AbsoluteUri);
                if (links.Count == 0)
                    foreach (string line in page.Split('\n'))
                        if (Uri.IsWellFormedUriString(line.Trim(), UriKind.Absolute))
                            links.Add(line.Trim());
                for (int i = 0; i < links.Count; i++)
                {
                    lock (items)
                        items.Add(new Dictionary<string, string> { { "url", links[i] } });
                    foreach (_IVideoPlaylistEvents sink in Events.Sinks<_IVideoPlaylistEvents>())
                        sink.Progress((i + 1) * 100 / links.Count);
                }
            }
            catch (WebException e)
            {
                SetError(TInternalErrorCode.INTERNAL_ERROR_NETWORK, e.Message);
            }
            foreach (_IVideoPlaylistEvents sink in Events.Sinks<_IVideoPlaylistEvents>())
                sink.Complete();
        }
    }
}

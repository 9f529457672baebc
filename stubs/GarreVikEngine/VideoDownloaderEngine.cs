/*
 * Stand-in for the native video-download engine (the COM class CVideoDownloaderClass, which cannot
 * be created under Mono). It implements the engine's interface and its connection point and really
 * downloads the URL given to Open (http(s) on this machine, or a file URL) into the path given to
 * Save, on a worker thread, raising Progress (percent) and Complete through the advised sinks.
 * Its events are handed to 001's own event provider, as the COM runtime does for the real class.
 */
namespace AlnoZa.GarreVik
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Threading;

    public class VideoDownloaderEngine : EngineConnectionPointContainer, CVideoDownloader
    {
        internal static readonly Guid EventsIid = new Guid("E2B423F6-7302-476D-894C-639E6116F0F2");
        private readonly IGarreVik_Events_Event events;
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();
        private readonly ManualResetEvent running = new ManualResetEvent(true);
        private string url;
        private Thread worker;
        private volatile bool stopped;
        private long downloaded, total;
        private uint threads = 1;
        private readonly List<uint[]> rules = new List<uint[]>();

        public VideoDownloaderEngine() : base(EventsIid)
        {
            events = new IGarreVik_Events_EventProvider(this);
        }

        public event IGarreVik_Events_ProgressEventHandler Progress { add { events.Progress += value; } remove { events.Progress -= value; } }
        public event IGarreVik_Events_CompleteEventHandler Complete { add { events.Complete += value; } remove { events.Complete -= value; } }

        public TGeneralUrlInfo GetGeneralInfoAboutUrl(string bstrUrl)
        {
            return new TGeneralUrlInfo { nUrlType = ParseUrlType(bstrUrl), nNumberOfItems = ValidateUrl(bstrUrl) ? 1u : 0u };
        }

        public void Open(string sURL)
        {
            if (OpenEx(sURL) != 0)
                throw new ArgumentException(GetLastErrorMessage(), "sURL");
        }

        public uint OpenEx(string bstrUrl)
        {
            if (!ValidateUrl(bstrUrl))
                return SetError(TInternalErrorCode.INTERNAL_ERROR_INVALID_URL, "Invalid URL: " + bstrUrl);
            url = bstrUrl;
            return SetError(TInternalErrorCode.INTERNAL_ERROR_NONE, "");
        }

        public uint OpenFast(string bstrUrl) { return OpenEx(bstrUrl); }

        public void Save(string sPATH, uint ulItem)
        {
            if (url == null)
                throw new InvalidOperationException("Open a URL first");
            WaitForSaveEnd(-1);
            stopped = false;
            running.Set();
            string target = Directory.Exists(sPATH) ? Path.Combine(sPATH, Path.GetFileName(new Uri(url).LocalPath)) : sPATH;
            worker = new Thread(() => Download(target)) { IsBackground = true };
            worker.Start();
        }

        public void SaveByRules(string bstrPath) { Save(bstrPath, 0); }

        public void WaitForSaveEnd(int Timeout)
        {
            Thread t = worker;
            if (t != null)
                t.Join(Timeout < 0 ? System.Threading.Timeout.Infinite : Timeout);
        }

        public void Pause() { running.Reset(); }

        public void Resume(bool Async) { running.Set(); }

        public void Stop()
        {
            stopped = true;
            running.Set();
        }

        public uint get_Width(uint nItemIndex) { return 0; }
        public uint get_Height(uint nItemIndex) { return 0; }
        public string get_URL(uint nItemIndex) { return url; }
        public TDVSMediaFormatType get_MediaFormat(uint nItemIndex)
        {
            string ext = url == null ? "" : Path.GetExtension(new Uri(url).LocalPath).ToLowerInvariant();
            return ext == ".flv" ? TDVSMediaFormatType.MEDIA_FORMAT_FLV : ext == ".mp4" ? TDVSMediaFormatType.MEDIA_FORMAT_MP4
                : ext == ".webm" ? TDVSMediaFormatType.MEDIA_FORMAT_WEBM : TDVSMediaFormatType.MEDIA_FORMAT_UNKNOWN;
        }
        public string get_UploadedByUser(uint nItemIndex) { return GetPropertyForFile(nItemIndex, "user"); }
        public string get_Artist(uint nItemIndex) { return GetPropertyForFile(nItemIndex, "artist"); }
        public string get_Category(uint nItemIndex) { return GetPropertyForFile(nItemIndex, "category"); }
        public string get_Tags(uint nItemIndex) { return GetPropertyForFile(nItemIndex, "tags"); }
        public string get_Description(uint nItemIndex) { return GetPropertyForFile(nItemIndex, "description"); }
        public long get_NumberOfViews(uint nItemIndex) { return 0; }
        public long get_NumberOfUsersWhoLike(uint nItemIndex) { return 0; }
        public long get_NumberOfUsersWhoNotLike(uint nItemIndex) { return 0; }
        public TItemDate get_UploadedDate(uint nItemIndex) { return new TItemDate(); }
        public TPastTime get_DateOfAddingIntoList(uint nItemIndex) { return new TPastTime(); }
        public string GetNormalizedUrl() { return url == null ? null : new Uri(url).AbsoluteUri; }

        public string ParseUrlFromText(string bstrText)
        {
            Match m = Regex.Match(bstrText ?? "", @"(https?|file)://\S+");
            return m.Success ? m.Value : null;
        }

        public bool ValidateUrl(string sURL)
        {
            Uri uri;
            return Uri.TryCreate(sURL, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https" || uri.Scheme == "file");
        }

        public bool ValidateHttpUrl(string sURL) { return ValidateUrl(sURL) && !sURL.StartsWith("file:"); }
        public bool ValidateTextWithUrl(string bstrUrl) { return ParseUrlFromText(bstrUrl) != null; }
        public URLType ParseUrlType(string strUrl) { return ValidateUrl(strUrl) ? URLType.YOUTUBE_URL_TYPE_VIDEO : URLType.YOUTUBE_URL_TYPE_ERROR; }

        public string GetProperty(string bstrName)
        {
            string value;
            lock (properties)
                return properties.TryGetValue(bstrName, out value) ? value : null;
        }

        public void SetProperty(string bstrName, string bstrValue) { lock (properties) properties[bstrName] = bstrValue; }
        public string GetPropertyForFile(uint nFileIndex, string bstrName) { return GetProperty(nFileIndex + ":" + bstrName); }
        public void SetPropertyForFile(uint nFileIndex, string bstrName, string bstrValue) { SetProperty(nFileIndex + ":" + bstrName, bstrValue); }
        public uint GetLastErrorCodeForFile(uint nFileIndex) { return GetLastErrorCode(); }
        public string GetLastErrorMessageForFile(uint nFileIndex) { return GetLastErrorMessage(); }
        public uint GetNumberOfThreadsToDownload() { return threads; }
        public uint GetMaxNumberOfThreadsToDownload() { return 1; }
        public void SetNumberOfThreadsToDownload(uint nNumberOfThreads) { threads = Math.Max(1u, Math.Min(nNumberOfThreads, GetMaxNumberOfThreadsToDownload())); }
        public TDownloadStatistic GetDownloadStatistic() { return new TDownloadStatistic { nBytesDownloaded = Interlocked.Read(ref downloaded), nBytesTotal = Interlocked.Read(ref total) }; }
        public uint GetNumberOfRulesToDownload() { return (uint)rules.Count; }

        public void GetRuleToDownload(uint nItemIndex, out TDVSMediaFormatType pnMediaFormat, out uint pnFrameWidth, out uint pnFrameHeight)
        {
            uint[] rule = rules[(int)nItemIndex];
            pnMediaFormat = (TDVSMediaFormatType)rule[0];
            pnFrameWidth = rule[1];
            pnFrameHeight = rule[2];
        }

        public void AddRuleToDownload(TDVSMediaFormatType nMediaFormat, uint nFrameWidth, uint nFrameHeight) { rules.Add(new[] { (uint)nMediaFormat, nFrameWidth, nFrameHeight }); }
        public void ClearRulesToDownload() { rules.Clear(); }

        private void Download(string target)
        {
            int lastPercent = -1;
            try
            {
                WebRequest request = CreateRequest(new Uri(url));
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (Stream output = File.Create(target))
                {
                    Interlocked.Exchange(ref total, response.ContentLength);
                    Interlocked.Exchange(ref downloaded, 0);
                    byte[] buffer = new byte[16384];
                    int n;
                    while (!stopped && (n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        running.WaitOne();
                        output.Write(buffer, 0, n);
                        long done = Interlocked.Add(ref downloaded, n);
                        int percent = total > 0 ? (int)(done * 100 / total) : 0;
                        if (percent != lastPercent)
                            RaiseProgress(lastPercent = percent);
                    }
                }
                SetError(stopped ? TInternalErrorCode.INTERNAL_ERROR_CANCELLED : TInternalErrorCode.INTERNAL_ERROR_NONE, stopped ? "Stopped" : "");
            }
            catch (WebException e)
            {
                SetError(TInternalErrorCode.INTERNAL_ERROR_NETWORK, e.Message);
            }
            catch (IOException e)
            {
                SetError(TInternalErrorCode.INTERNAL_ERROR_FILE_WRITE, e.Message);
            }
            foreach (IGarreVik_Events sink in Events.Sinks<IGarreVik_Events>())
                sink.Complete();
        }

        private void RaiseProgress(int percent)
        {
            foreach (IGarreVik_Events sink in Events.Sinks<IGarreVik_Events>())
                sink.Progress(percent);
        }
    }
}

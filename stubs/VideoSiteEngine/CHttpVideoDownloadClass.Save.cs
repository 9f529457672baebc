// Stand-in for the native download engine AlnoZa.HttpVideoDownloader: saving the media that OpenW picked to
// a file, over HTTP from the site stand-in, with the engine's Progress event (bytes received so far; a
// handler sets cancel to stop) and CancelProcess. A stopped or failed download leaves no partial file.
using System;
using System.IO;
using System.Net;

namespace AlnoZa.HttpVideoDownloader
{
    public delegate void _IHttpVideoDownloadEvents_ProgressEventHandler(int bytesReceived, ref short cancel);

    public partial class CHttpVideoDownloadClass : VideoSiteClient
    {
        public event _IHttpVideoDownloadEvents_ProgressEventHandler Progress;

        public void SaveW(string fileName)
        {
            if (MediaUrl == null)
                throw new VideoSiteException(VideoSiteException.NoLink);
            bool saved = false;
            short cancel = 0;
            try
            {
                using (WebResponse response = CreateRequest(MediaUrl).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(fileName))
                {
                    byte[] buffer = new byte[65536];
                    int received = 0, count;
                    while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, count);
                        received += count;
                        Progress?.Invoke(received, ref cancel);
                        if (cancel != 0 || cancelRequested)
                            throw new VideoSiteException(VideoSiteException.Cancelled);
                    }
                }
                saved = true;
            }
            catch (WebException)
            {
                throw new VideoSiteException(VideoSiteException.HttpRequestFailed);
            }
            finally
            {
                if (!saved && File.Exists(fileName))
                    File.Delete(fileName);
            }
        }
    }
}

/*
 * Helpers that turn YouTube URLs into rows of a Windows Forms ListView, open videos in a requested
 * format, and handle dialogs and output paths for the downloads. Adding a URL goes through
 * AddUrlToList, which checks for a duplicate, classifies the URL with
 * CYoutubePlayListClass.GetTypeW and dispatches to the video, playlist or user-playlists adder.
 * Each adder stores a DownloadingInfo tree in the row's Tag, and the counting and duration helpers
 * later read that tree. Opening goes through YouTubeOpen, which calls FindVideo; FindVideo retries
 * lower formats recursively and converts downloader exceptions through ParseException. Failures
 * can end in OpenResultAnalyze and ShowFaq, whose true or false return values the add methods pass
 * straight back to their callers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using AlnoZa.Resources;
using AlnoZa.Utils;
using System.Globalization;
using System.Threading;
using AlnoZa.HttpVideoDownloader;

namespace AlnoZa.YoutubeUtils
{
    public class YouTubeFunctions
    {
        public static readonly int YoutubeLinksCountOverflow = 2000;

        /// <summary>
        /// Static, so one handler is shared by every caller in the process; each call to
        /// InitYoutubeFunctions replaces the handler stored earlier.
        /// </summary>
        private static _IYoutubePlayListEvents_ProgressEventHandler m_ProgressHandler;
        public static void InitYoutubeFunctions(_IYoutubePlayListEvents_ProgressEventHandler onProgress)
        {
            m_ProgressHandler = onProgress;
        }

        /// <summary>
        /// Returns false only when the user presses Cancel. Yes opens the FAQ page and returns
        /// true, No returns true, and a type outside 0 to 2 returns true without showing any
        /// dialog.
        /// </summary>
        public static bool ShowFaq(int type, string message)
        {
            if (type == 0 || type == 1 || type == 2)
            {
                DialogResult result = MessageBox.Show(message, CommonData.Information, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
                if (result == DialogResult.Yes)
                {
                    // The current thread's UI culture, not the system locale, selects which
                    // language fragment goes into the FAQ URL.
                    CultureInfo curCul = Thread.CurrentThread.CurrentUICulture;
                    ShowURL(InsertLanguage(Programs.gs_YouTubeFAQPage, curCul.LCID));
                }
                else if (result == DialogResult.Cancel)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the URL with a language fragment inserted for four primary languages, and
        /// returns it unchanged for every other language.
        /// </summary>
        private static string InsertLanguage(string url, long lcid)
        {
            // Masking with 0x3FF keeps the low ten bits of the LCID, which hold the primary
            // language ID in the Windows LCID layout. Every regional variant of a language
            // therefore gets the same fragment.
            switch (lcid & 0x3FF)
            {
                case 2:
                    // The fragment is inserted at character offset 28, so the URL passed in must
                    // be at least 28 characters long for String.Insert to accept the index.
                    url = url.Insert(28, StringTable.StringLookup.fh(6170));
                    break;
                case 4:
                    url = url.Insert(28, StringTable.StringLookup.fh(6180));
                    break;
                case 5:
                    url = url.Insert(28, StringTable.StringLookup.fh(6190));
                    break;
                case 9:
                    url = url.Insert(28, StringTable.StringLookup.fh(6200));
                    break;
            }

            return url;
        }

        public static void ShowURL(string url)
        {
            ProcessStartInfo psi;

            // On Unix the URL is handed to xdg-open as its argument; on every other platform the
            // URL itself is used as the file name to start.
            psi = Environment.OSVersion.Platform == PlatformID.Unix ? new ProcessStartInfo("xdg-open", url) : new ProcessStartInfo(url);
            psi.WindowStyle = ProcessWindowStyle.Maximized;
            Process.Start(psi);
        }

        /// <summary>
        /// Opens the video through FindVideo and then decides whether the format that opened is
        /// usable for the requested one. errorBox is empty unless the downloader reported that the
        /// video is unavailable.
        /// </summary>
        public static YouTubeResult YouTubeOpen(string URL, CHttpVideoDownloadClass downloader, VideoType requestedType, out string errorBox,
                                                YouTubeProgramType programType, out VideoType receivedType)
        {
            YouTubeResult result;

            errorBox = string.Empty;

            result = FindVideo(URL, downloader, requestedType, programType, out receivedType);

            switch (result)
            {
                case YouTubeResult.NoErrors:
                    {
                        // In Mp3Converter mode any format that opened counts as success, so no
                        // format comparison is made.
                        if (programType == YouTubeProgramType.Mp3Converter)
                        {
                            return YouTubeResult.NoErrors;
                        }
                        if (IsMp4(requestedType) && IsMp4(receivedType))
                        {
                            return YouTubeResult.NoErrors;
                        }
                        if (IsFlv(requestedType) && IsFlv(receivedType))
                        {
                            return YouTubeResult.NoErrors;
                        }
                        // Example: a request for Mp4HighDefinition1080 that falls back through 720
                        // to FlvHighDefinitionNew arrives here as MP4 requested and FLV received,
                        // so the caller gets NeedConversion.
                        if (IsMp4(requestedType) && IsFlv(receivedType))
                        {
                            return YouTubeResult.NeedConversion;
                        }
                        // FindVideo's fallback from FlvHighDefinitionNew goes to Mp4HighQuality,
                        // so that particular FLV-to-MP4 result is accepted as success instead of
                        // reaching NoVideo.
                        if (requestedType == VideoType.FlvHighDefinitionNew && receivedType == VideoType.Mp4HighQuality)
                        {
                            return YouTubeResult.NoErrors;
                        }
                        return YouTubeResult.NoVideo;
                    }
                // An unavailable video is reported to the caller with the downloader's error text
                // in errorBox.
                case YouTubeResult.VideoInPlaylistNotAvailable:
                    {
                        errorBox = downloader.GetErrorBox();
                        return YouTubeResult.NoVideoErrorBox;
                    }
                default:
                    {
                        return result;
                    }
            }
        }


        /// <summary>
        /// The catch rethrows the original exception unchanged, so NoErrors is the only value this
        /// method returns and any failure reaches the caller as an exception.
        /// </summary>
        public static YouTubeResult YouTubeSave(CHttpVideoDownloadClass videoDownloader, string pathtoDownload)
        {
            try
            {
                videoDownloader.SaveW(pathtoDownload);
                return YouTubeResult.NoErrors;
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Tries to open URL in videoType and, when the downloader reports no link for that format,
        /// calls itself with the next lower format. newVideoType receives the format that finally
        /// opened.
        /// </summary>
        public static YouTubeResult FindVideo(string URL, CHttpVideoDownloadClass videoDownloader, VideoType videoType,
                                                        YouTubeProgramType programType, out VideoType newVideoType)
        {
            YouTubeResult result;

            // The requested format is written to the downloader before OpenW. Each recursive retry
            // overwrites it, so after a successful fallback it holds the format that actually
            // opened.
            videoDownloader.videoFileCurrent = (int)videoType;
            result = YouTubeResult.NoErrors;

            try
            {
                videoDownloader.OpenW(URL);
                newVideoType = videoType;
                return result;
            }
            catch (Exception exception)
            {
                OpenSaveVideoResult dlResult = ParseException(exception);
                // Set before the switch so the out parameter is assigned on every return path; a
                // recursive call then overwrites it with the format that call used.
                newVideoType = videoType;
                switch (dlResult)
                {
                    case OpenSaveVideoResult.NoLink:
                        {
                            // FlvNormalQualityOld is the end of every fallback chain, so a NoLink
                            // at that format stops the recursion with NoVideo.
                            if (videoType != VideoType.FlvNormalQualityOld)
                            {

                                if (programType != YouTubeProgramType.Mp3Converter)
                                {
                                    // The fallback order outside MP3 mode is 4096, 1080, 720,
                                    // FlvHighDefinitionNew, Mp4HighQuality, FlvHighQualityNew,
                                    // FlvNormalQualityOld. Example: a request for 720 whose link
                                    // is missing retries FlvHighDefinitionNew, then
                                    // Mp4HighQuality, and so on down the chain.
                                    switch (videoType)
                                    {
                                        case VideoType.Mp4HighQuality:
                                            {
                                                result = FindVideo(URL, videoDownloader, VideoType.FlvHighQualityNew, programType, out newVideoType);
                                                break;
                                            }
                                        case VideoType.Mp4HighDefinition720:
                                            {
                                                result = FindVideo(URL, videoDownloader, VideoType.FlvHighDefinitionNew, programType, out newVideoType);
                                                break;
                                            }
                                        case VideoType.FlvHighQualityNew:
                                            {
                                                result = FindVideo(URL, videoDownloader, VideoType.FlvNormalQualityOld, programType, out newVideoType);
                                                break;
                                            }
                                        case VideoType.FlvHighDefinitionNew:
                                            {
                                                result = FindVideo(URL, videoDownloader, VideoType.Mp4HighQuality, programType, out newVideoType);
                                                break;
                                            }
                                        case VideoType.Mp4HighDefinition1080:
                                            {
                                                result = FindVideo(URL, videoDownloader, VideoType.Mp4HighDefinition720, programType, out newVideoType);
                                                break;
                                            }
                                        case VideoType.Mp4HighDefinition4096:
                                            {
                                                result = FindVideo(URL, videoDownloader, VideoType.Mp4HighDefinition1080, programType, out newVideoType);
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    // The MP3 chain is shorter: FlvHighQualityNew, then
                                    // Mp4HighQuality, then FlvNormalQualityOld. videoType does not
                                    // change here, so at most one of these two branches runs.
                                    if (videoType == VideoType.FlvHighQualityNew)
                                        result = FindVideo(URL, videoDownloader, VideoType.Mp4HighQuality, programType, out newVideoType);
                                    if (videoType == VideoType.Mp4HighQuality)
                                        result = FindVideo(URL, videoDownloader, VideoType.FlvNormalQualityOld, programType, out newVideoType);
                                }
                                return result;
                            }
                            else
                            {
                                return YouTubeResult.NoVideo;
                            }
                        }
                    // Every other downloader outcome maps straight to a YouTubeResult with no
                    // retry.
                    case OpenSaveVideoResult.NoFile:
                        return YouTubeResult.VideoInPlaylistNotAvailable;
                    case OpenSaveVideoResult.SiteNotAvailable:
                        return YouTubeResult.SiteNotSupported;
                    case OpenSaveVideoResult.HttpRequestFailed:
                        return YouTubeResult.NoLink;
                    case OpenSaveVideoResult.WasCancelled:
                        return YouTubeResult.ProcessStopped;
                    default:
                        return YouTubeResult.UnknownError;
                }
            }
        }



        /// <summary>
        /// Converts a downloader exception into a result code by reading a number out of its
        /// message. Any message that cannot be parsed gives UnknownError.
        /// </summary>
        public static OpenSaveVideoResult ParseException(Exception exception)
        {
            OpenSaveVideoResult result = OpenSaveVideoResult.UnknownError;

            try
            {
                string szMessage = exception.Message;
                // Every "Id=" is removed and then the first character is dropped. Example:
                // "#Id=80000006" becomes "#80000006", then "80000006", which parses to 80000006.
                szMessage = Regex.Replace(szMessage, "Id=", "");
                szMessage = szMessage.Substring(1);
                long code = long.Parse(szMessage);

                // The code is read as an offset from 80000001. Continuing the example, 80000006
                // minus 80000001 is 5, which maps to NoLink; offset 3 and any offset not listed
                // fall to UnknownError.
                switch (code - 80000001L)
                {
                    case 0:
                        result = OpenSaveVideoResult.NoFile;
                        break;
                    case 1:
                        result = OpenSaveVideoResult.HttpRequestFailed;
                        break;
                    case 2:
                        result = OpenSaveVideoResult.SiteNotAvailable;
                        break;
                    case 4:
                        result = OpenSaveVideoResult.WasCancelled;
                        break;
                    case 5:
                        result = OpenSaveVideoResult.NoLink;
                        break;
                    default:
                        result = OpenSaveVideoResult.UnknownError;
                        break;
                }
            }
            catch (Exception)
            {
                result = OpenSaveVideoResult.UnknownError;
            }
            return result;
        }

        /// <summary>
        /// Shows the dialog that matches an open or save failure and passes back the ShowFaq
        /// answer. Results without a case here, such as NoLink and UnknownError, return true
        /// silently.
        /// </summary>
        public static bool OpenResultAnalyze(OpenSaveVideoResult result, string url, string errorBox)
        {
            switch (result)
            {
                case OpenSaveVideoResult.HttpRequestFailed:
                    {
                        return ShowFaq(1, CommonData.CannotAccessYouTube + "\n" + CommonData.CheckInternetConnection + "\n" + CommonData.WantSolution);
                    }

                case OpenSaveVideoResult.NoFile:
                    {
                        // With no error text a generic cannot-resolve message is shown and the
                        // ShowFaq answer is returned directly.
                        if (String.IsNullOrEmpty(errorBox))
                        {
                            return ShowFaq(0, url + StringTable.StringLookup.fh(6234) + CommonData.CannotResolveYouTubeLink);
                        }
                        else
                        {
                            // Here the ShowFaq answer is negated, so Cancel yields true and Yes or
                            // No yields false.
                            return !ShowFaq(0, url + StringTable.StringLookup.fh(6218) + errorBox + "\n" + CommonData.SomeLinksNotDownloaded);
                        }
                    }

                // Cancellation returns false without any dialog.
                case OpenSaveVideoResult.WasCancelled:
                    return false;

                case OpenSaveVideoResult.SiteNotAvailable:
                    return true;
            }

            return true;
        }




        /// <summary>
        /// Sums Duration over the checked children only, so unchecking a video removes its time
        /// from the total. A non-playlist entry returns 0.
        /// </summary>
        public static double PlaylistVideosDuration(DownloadingInfo info)
        {
            double result = 0;

            if (info.IsPlaylist)
            {
                foreach (DownloadingInfo videoInfo in info.childs)
                {
                    if (videoInfo.IsChecked)
                    {
                        result += videoInfo.Duration;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counts the videos to be downloaded: one for each single video row, and one for each
        /// checked child of a playlist row. Example: a video row plus a playlist row with 2 of 3
        /// children checked gives 3.
        /// </summary>
        public static int CommonVideosCount(System.Windows.Forms.ListView listView)
        {
            int result;

            result = 0;

            foreach (System.Windows.Forms.ListViewItem item in listView.Items)
            {
                // Every row's Tag must be a DownloadingInfo. The as cast yields null for anything
                // else, and the next line would then dereference it.
                DownloadingInfo info = item.Tag as DownloadingInfo;
                // Resetting DownloadingIndex to -1 is a side effect done on top-level entries
                // only; playlist children are not reset here.
                info.DownloadingIndex = -1;
                if (info.IsPlaylist)
                {
                    foreach (DownloadingInfo info2 in info.childs)
                    {
                        if (info2.IsChecked)
                        {
                            result++;
                        }
                    }
                }
                else
                {
                    result++;
                }
            }

            return result;
        }

        /// <summary>
        /// Same counting and DownloadingIndex reset as the ListView overload, applied to a plain
        /// list of entries.
        /// </summary>
        public static int CommonVideosCount(List<DownloadingInfo> infos)
        {
            int result = 0;

            foreach (DownloadingInfo info in infos)
            {
                info.DownloadingIndex = -1;
                if (info.IsPlaylist)
                {
                    foreach (DownloadingInfo info2 in info.childs)
                    {
                        if (info2.IsChecked)
                        {
                            result++;
                        }
                    }
                }
                else
                {
                    result++;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts only checked children and returns 0 for a non-playlist entry. Unlike
        /// CommonVideosCount, it does not touch DownloadingIndex.
        /// </summary>
        public static int PlaylistVideosCount(DownloadingInfo info)
        {
            int result;

            result = 0;
            if (info.IsPlaylist)
            {
                foreach (DownloadingInfo info2 in info.childs)
                {
                    if (info2.IsChecked)
                    {
                        result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false only when adding was cancelled or the user chose to stop, and true in
        /// every other case, including skipped or empty input. withoutMesages suppresses every
        /// dialog in this path.
        /// </summary>
        public static bool AddUrlToList(string url, CHttpVideoDownloadClass downloader, CYoutubePlayListClass playlist, 
                                        System.Windows.Forms.ListView listView, bool withoutMesages)
        {
            int index;

            if (!String.IsNullOrEmpty(url))
            {
                // The duplicate check compares the exact URL string against top-level rows only,
                // so a video already present as a playlist child is not detected.
                index = UrlIsAlreadyExist(url, listView);
                if (index == -1)
                {
                    // GetTypeW returns an int, which is matched against the UrlType constants.
                    int urlType = playlist.GetTypeW(url);
                    switch (urlType)
                    {
                        case UrlType.Video:
                            return AddVideoToList(url, downloader, playlist, listView, withoutMesages);
                        case UrlType.Playlist:
                        case UrlType.Response:
                        case UrlType.User:
                        case UrlType.UserVideos:
                        case UrlType.UserFavorites:
                        case UrlType.TVShow:
                            return AddPlaylistToList(url, downloader, playlist, listView, withoutMesages);
                        case UrlType.UserPlaylists:
                            return AddUserVideoPlaylistToList(url, downloader, playlist, listView, withoutMesages);
                        // An unrecognised URL is first tried as a playlist. Only if that fails is
                        // the not-a-YouTube-URL message shown, where OK gives true and Cancel
                        // gives false.
                        case UrlType.Error:
                            if (AddPlaylistToList(url, downloader, playlist, listView, withoutMesages))
                                return true;
                            if (withoutMesages)
                                return false;
                            return MessageBox.Show(url + StringTable.StringLookup.fh(6266) + CommonData.URLNotContainYTVideos,
                                            CommonData.Information, MessageBoxButtons.OKCancel,
                                            MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.OK;
                        // In silent mode a URL without a video is reported as false.
                        case UrlType.NoVideo:
                            if (withoutMesages)
                                return false;
                            return MessageBox.Show(url + StringTable.StringLookup.fh(6274) + CommonData.LinkNotContainVideo,
                                            CommonData.Information, MessageBoxButtons.OKCancel,
                                            MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.OK;
                        // Types without a case, such as VideoFromPlaylist, add nothing and return
                        // true.
                        default:
                            return true;
                    }
                }
                else
                {
                    if (!withoutMesages)
                    {
                        MessageBox.Show(url + StringTable.StringLookup.fh(6258) + CommonData.VideoAlreadyInList, CommonData.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    // The existing row is selected so the user can see which entry the URL
                    // matched.
                    listView.Items[index].Selected = true;
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Adds one video row. A placeholder row is created first and filled in only after the
        /// downloader's PreOpenW succeeds; on failure the placeholder is removed.
        /// </summary>
        public static bool AddVideoToList(string url, CHttpVideoDownloadClass downloader, CYoutubePlayListClass youtubePlayList,
                                        System.Windows.Forms.ListView listView, bool withoutMessage)
        {
            System.Windows.Forms.ListViewItem listItem;
            DownloadingInfo info;

            listItem = listView.Items.Add(StringTable.StringLookup.fh(6282));
            // DoEvents lets the form repaint so the placeholder is visible while PreOpenW blocks.
            Application.DoEvents();
            try
            {
                downloader.PreOpenW(url);
                info = new DownloadingInfo();
                info.URL = url;
                info.Title = downloader.Title;
                info.TagTitle = FileUtils.MakeSafeName(info.Title);
                info.IsPlaylist = false;
                info.Duration = downloader.Duration;
                listItem.Tag = info;
                listItem.Text = downloader.Title;
                listItem.SubItems.Add(CommonData.Video);
                // Duration is in seconds and is shown as a TimeSpan string. Example: 125 seconds
                // displays as 00:02:05.
                listItem.SubItems.Add(TimeSpan.FromSeconds(info.Duration).ToString());
                return true;
            }
            catch (Exception exception)
            {
                // The placeholder row has no Tag yet, so it is removed before anything else can
                // read the list.
                listView.Items.Remove(listItem);
                OpenSaveVideoResult result = ParseException(exception);
                if (result == OpenSaveVideoResult.WasCancelled)
                {
                    return false;
                }
                else if (!withoutMessage)
                {
                    if (!OpenResultAnalyze(result, url, downloader.GetErrorBox()))
                    {
                        return false;
                    }
                    return true;
                }
            }
            // In silent mode every failure other than success reaches this line and returns false.
            return false;
        }


        /// <summary>
        /// Opens a playlist-like URL and adds one parent row whose Tag holds a DownloadingInfo with
        /// one checked child for each link. An empty playlist, once opened, removes its row and
        /// shows the no-video dialog unless messages are suppressed.
        /// </summary>
        public static bool AddPlaylistToList(string url, CHttpVideoDownloadClass downloader, CYoutubePlayListClass youtubePlaylist,
                                        System.Windows.Forms.ListView listView, bool withoutMessage)
        {
            System.Windows.Forms.ListViewItem listItem;
            int i;
            DownloadingInfo info;
            DownloadingInfo childInfo;

            listItem = listView.Items.Add(StringTable.StringLookup.fh(6292));
            // Scrolls the list so the new placeholder row is in view while the playlist loads.
            listView.TopItem = listItem;
            Application.DoEvents();
            try
            {
                youtubePlaylist.OpenW(url);

                info = new DownloadingInfo();
                listItem.Text = youtubePlaylist.GetTitle();
                info.URL = url;
                info.Title = youtubePlaylist.GetTitle();
                info.IsPlaylist = true;

                // GetLinksCount is called again on each pass, and each link's title, URL and
                // duration are read by the same index.
                for (i = 0; i < youtubePlaylist.GetLinksCount(); ++i)
                {
                    childInfo = new DownloadingInfo();
                    childInfo.URL = youtubePlaylist.GetLinkURL(i);
                    childInfo.Title = youtubePlaylist.GetLinkTitle(i);
                    childInfo.IsChecked = true;
                    childInfo.TagTitle = FileUtils.MakeSafeName(youtubePlaylist.GetLinkTitle(i));
                    // A child with a non-positive reported duration is stored as 0.
                    if (youtubePlaylist.GetLinkDuration(i) > 0)
                    {
                        childInfo.Duration = youtubePlaylist.GetLinkDuration(i);
                    }
                    else
                    {
                        childInfo.Duration = 0;
                    }
                    // TagAlbum and ParentPlaylistTitle tie each child to its playlist.
                    // FolderNameByPlaylistName later uses ParentPlaylistTitle to name the child's
                    // subfolder.
                    childInfo.TagAlbum = FileUtils.MakeSafeName(info.Title);
                    childInfo.IsPlaylist = false;
                    childInfo.IsVideoFromPlaylist = true;
                    childInfo.ParentPlaylistTitle = info.Title;
                    info.Duration += youtubePlaylist.GetLinkDuration(i);
                    info.childs.Add(childInfo);
                }

                info.VideosCount = info.childs.Count;
                listItem.Tag = info;
                listItem.SubItems.Add(info.VideosCount.ToString() + StringTable.StringLookup.fh(6302) + CommonData.Videos);

                // A total of 0 shows a fixed lookup string instead of a time.
                if (info.Duration > 0)
                {
                    listItem.SubItems.Add(TimeSpan.FromSeconds(info.Duration).ToString());
                }
                else
                {
                    listItem.SubItems.Add(StringTable.StringLookup.fh(6308));
                }

                // With no links, the row is removed after being filled in. The method still
                // returns true unless the user cancels the dialog.
                if (info.childs.Count == 0)
                {
                    listItem.Remove();
                    if (!withoutMessage)
                    {
                        if (!ShowFaq(0, info.Title + StringTable.StringLookup.fh(6314) + CommonData.LinkNotContainVideo + StringTable.StringLookup.fh(6322) + CommonData.WantSolution))
                        {
                            return false;
                        }
                    }
                }

                return true;

            }
            catch (Exception exception)
            {
                listItem.Remove();
                OpenSaveVideoResult result = ParseException(exception);
                // An unavailable site returns false without any dialog, even when messages are
                // allowed.
                if (result == OpenSaveVideoResult.WasCancelled)
                {
                    return false;
                }
                else if (result == OpenSaveVideoResult.SiteNotAvailable)
                {
                    return false;
                }
                else if (!withoutMessage)
                {
                    if (!OpenResultAnalyze(result, url, youtubePlaylist.GetErrorBox()))
                    {
                        return false;
                    }
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Expands a user's list of playlists into separate playlist rows. The user page itself
        /// never stays in the list.
        /// </summary>
        private static bool AddUserVideoPlaylistToList(string url, CHttpVideoDownloadClass downloader, CYoutubePlayListClass youtubePlaylist,
                                        System.Windows.Forms.ListView listView, bool withoutMessage)
        {
            System.Windows.Forms.ListViewItem listItem;
            int itemsCount;
            int linksCount;
            List<string> linksCopy;

            listItem = listView.Items.Add(StringTable.StringLookup.fh(6330));
            listView.TopItem = listItem;
            Application.DoEvents();

            try
            {
                youtubePlaylist.OpenW(url);
                string userTitle = youtubePlaylist.GetTitle();
                // Once the user page has opened, its placeholder is removed at once and the title
                // is saved before the shared youtubePlaylist object is reopened.
                listItem.Remove();
                // The current row count is the baseline for detecting that none of the playlists
                // added a row.
                itemsCount = listView.Items.Count;
                linksCount = youtubePlaylist.GetLinksCount();

                // Each AddPlaylistToList call reopens the shared youtubePlaylist with another URL,
                // so the playlist URLs are copied out first instead of being read by index during
                // the loop.
                linksCopy = new List<string>();
                for (int i = 0; i < linksCount; ++i)
                {
                    linksCopy.Add(youtubePlaylist.GetLinkURL(i));
                }

                foreach (string videoURL in linksCopy)
                {
                    // Nested adds run silently, and the first one that returns false stops the
                    // remaining playlists and makes this method return false.
                    if (!AddPlaylistToList(videoURL, downloader, youtubePlaylist, listView, true))
                    {
                        return false;
                    }
                }

                // An unchanged row count means no playlist produced a row, so the no-video dialog
                // is shown unless messages are suppressed.
                if (itemsCount == listView.Items.Count && !withoutMessage)
                {
                    if (!ShowFaq(0, userTitle + StringTable.StringLookup.fh(6340) + CommonData.LinkNotContainVideo + StringTable.StringLookup.fh(6348) + CommonData.WantSolution))
                    {
                        return false;
                    }
                }

                return true;

            }
            catch (Exception exception)
            {
                listItem.Remove();
                OpenSaveVideoResult result = ParseException(exception);
                if (result == OpenSaveVideoResult.WasCancelled)
                {
                    return false;
                }
                else if (!withoutMessage)
                {
                    if (!OpenResultAnalyze(result, url, youtubePlaylist.GetErrorBox()))
                    {
                        return false;
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first top-level row whose URL matches exactly (case-sensitive),
        /// or -1 when there is none.
        /// </summary>
        public static int UrlIsAlreadyExist(string url, System.Windows.Forms.ListView listView)
        {
            foreach (System.Windows.Forms.ListViewItem listItem in listView.Items)
            {
                DownloadingInfo info = listItem.Tag as DownloadingInfo;
                if (info.URL == url)
                {
                    return listItem.Index;
                }
            }

            return -1;
        }


        /// <summary>
        /// Selects how strict format checking is: Mp3Converter accepts any format and uses its own
        /// shorter fallback chain in FindVideo.
        /// </summary>
        public enum YouTubeProgramType
        {
            Downloader = 0,
            Mp3Converter
        }

        /// <summary>
        /// Result codes returned by YouTubeOpen, FindVideo and YouTubeSave.
        /// </summary>
        public enum YouTubeResult
        {
            NoErrors = 0x0,
            NoVideo = 0x1,
            NoVideoErrorBox = 0x2,
            VideoInPlaylistNotAvailable = 0x3,
            SiteNotSupported = 0x4,
            NoLink = 0x5,
            CannotSaveFile = 0x6,
            NeedConversion = 0x7,
            ProcessStopped = 0x8,
            UnknownError = 0x9
        }
        /// <summary>
        /// Plain int constants rather than an enum, so they serve directly as case labels against
        /// the int from GetTypeW. The values 0x100 to 0x108 are user-based URL kinds, and the
        /// negative values are failure kinds.
        /// </summary>
        public struct UrlType
        {
            public const int Video = 0x0;
            public const int Playlist = 0x1;
            public const int Response = 0x2;
            public const int VideoFromPlaylist = 0x3;
            public const int User = 0x100;
            public const int UserVideos = 0x101;
            public const int UserPlaylists = 0x102;
            public const int UserFavorites = 0x103;
            public const int TVShow = 0x108;
            public const int Error = -1;
            public const int NoVideo = -2;
        }
        /// <summary>
        /// Codes produced by ParseException from downloader exception messages.
        /// </summary>
        public enum OpenSaveVideoResult
        {
            NoErrors = 0,
            NoFile,
            HttpRequestFailed,
            SiteNotAvailable,
            WasCancelled,
            NoLink,
            UnknownError
        }
        public enum FolderByPlaylistResult
        {
            OK = 0,
            CannotCreate,
            NotPlaylist
        }

        /// <summary>
        /// Formats are cast to int and written to videoFileCurrent. Unknown counts as neither FLV
        /// nor MP4.
        /// </summary>
        public enum VideoType
        {
            Unknown = -1,
            FlvNormalQualityOld = 0x00,
            Mp4HighQuality = 0x02,
            Mp4HighDefinition720 = 0x03,
            FlvHighQualityNew = 0x04,
            FlvHighDefinitionNew = 0x05,
            Mp4HighDefinition1080 = 0x06,
            Mp4HighDefinition4096 = 0x07
        }

        /// <summary>
        /// For a video from a playlist, creates and returns a subfolder named after the parent
        /// playlist. Any other entry gets NotPlaylist and the folder passed in. Example: folder
        /// "Out" with playlist "Mix" yields the path Out\Mix.
        /// </summary>
        public static string FolderNameByPlaylistName(DownloadingInfo info, string folder, out FolderByPlaylistResult result)
        {
            string tempDir = folder;

            if (info.IsVideoFromPlaylist)
            {
                tempDir = Path.Combine(folder, FileUtils.MakeSafeName(info.ParentPlaylistTitle));
            }
            else
            {
                result = FolderByPlaylistResult.NotPlaylist;
                return folder;
            }

            try
            {
                // CreateDirectory also succeeds when the folder already exists, so repeated videos
                // from one playlist share the same folder.
                DirectoryInfo dirInfo = Directory.CreateDirectory(tempDir);

                if (!dirInfo.Exists)
                {
                    throw new Exception(StringTable.StringLookup.fh(6356));
                }

                result = FolderByPlaylistResult.OK;
                return tempDir;
            }
            catch (Exception)
            {
                // On failure the intended path is still returned, so callers must check result
                // before using it.
                result = FolderByPlaylistResult.CannotCreate;
                return tempDir;
            }
        }

        /// <summary>
        /// Builds a path for a file that does not exist yet by adding a counter. Example: with
        /// clip.mp4 taken, the next candidate is clip, the separator, 1, then .mp4, and the counter
        /// rises until a name is free.
        /// </summary>
        public static string MakeOutputName(string fileName, string outputFolder, string extension)
        {
            string result = Path.Combine(outputFolder, fileName) + extension;
            int counter = 1;

            while (File.Exists(result))
            {
                result = Path.Combine(outputFolder, fileName) + StringTable.StringLookup.fh(6420) + counter + extension;
                ++counter;
            }

            return result;
        }

        /// <summary>
        /// Tests write access by creating the file and then deleting it. A successful call leaves
        /// no file at path, and an exception from either step gives false.
        /// </summary>
        public static bool CanWriteFile(string path)
        {
            try
            {
                File.Create(path).Dispose();
                File.Delete(path);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the three FLV members return true; Unknown and every MP4 type return false.
        /// </summary>
        public static bool IsFlv(VideoType type)
        {
            switch (type)
            {
                case VideoType.FlvNormalQualityOld:
                case VideoType.FlvHighQualityNew:
                case VideoType.FlvHighDefinitionNew:
                    {
                        return true;
                    }

            }

            return false;
        }

        /// <summary>
        /// Only the four MP4 members return true, so IsFlv and IsMp4 never both hold for the same
        /// value.
        /// </summary>
        public static bool IsMp4(VideoType type)
        {
            switch (type)
            {
                case VideoType.Mp4HighQuality:
                case VideoType.Mp4HighDefinition720:
                case VideoType.Mp4HighDefinition1080:
                case VideoType.Mp4HighDefinition4096:
                    {
                        return true;
                    }
            }

            return false;
        }
    }
}

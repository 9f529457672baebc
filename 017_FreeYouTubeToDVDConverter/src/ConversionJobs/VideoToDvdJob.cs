using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

using AlnoZa.AppFxApi;
using AlnoZa.DVSDVDVideoCreater;
using AlnoZa.HttpVideoDownloader;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoFileToIPOD;
using AlnoZa.VideoUtils;
using AlnoZa.YoutubeUtils;

namespace ConversionJobs
{
    class VideoToDvdJob
    {
        #region Fields

        private ILogWriter log;
        // The background worker
        private BackgroundWorker backgroundWorker;
        // The progress dialog
        private IProgressDlg progressDlg;

        private List<string> createdFolders;
        private List<string> downloadedFiles;
        private List<DownloadingInfo> downloadingInfos;
        private int videosNumber;
        private int errorCount;
        private int currentIndex;
        private int currentNumber;
        private int qualityIndex;
        private int settingsIndex;

        // Type of quality video
        private YouTubeFunctions.VideoType currentVideoType;
        // Stop process
        private bool stop;
        private bool downloadOnly;
        private bool keepDownloadedFiles;
        private bool autoClose;
        private bool multiThreaded;
        // Output file name after conversion
        private string outputFile;
        private string convertedFile;
        private string errorMessage;
        private string outputFolder;
        private string dvdFolder;
        private string lastOutputFolder;
        private CHttpVideoDownloadClass downloader;
        // Object of converter for video file conversion
        private CVideoConverterClass converter;
        private CDVDCreaterClass dvdCreater;
        private System.Threading.Timer progressTimer;
        private EventWaitHandle conversionDone;
        private string statusMessage;
        private bool succeeded;

        private struct IconKeys
        {
            public const string ErrorIcon = "errorIcon";
            public const string SuccessIcon = "successIcon";
            public const string MovieCurrentIcon = "movieCurrentIcon";
            public const string MovieErrorIcon = "movieErrorIcon";
            public const string MovieSuccessIcon = "movieSuccessIcon";
            public const string VideoFolderIcon = "videoFolderIcon";
        }

        #endregion

        #region Events

        public delegate void FinishedHandler(EventArgs e);

        public event FinishedHandler Finished;

        #endregion

        #region Functions

        #region Public functions

        public VideoToDvdJob(ILogWriter log)
        {
            this.log = log;
            this.backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            this.backgroundWorker.DoWork += backgroundWorker_DoWork;
            this.backgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
            this.backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
            this.createdFolders = new List<string>();
            this.downloadedFiles = new List<string>();
            this.converter = new CVideoConverterClass();
            this.dvdCreater = new CDVDCreaterClass();
            this.dvdCreater.Progress += OnConverterProgress;
            this.progressTimer = new System.Threading.Timer(UpdateConvertProgress, null, -1, 0);
            this.conversionDone = new EventWaitHandle(false, EventResetMode.AutoReset);
            this.lastOutputFolder = string.Empty;
            this.errorMessage = CommonData.CannotAccessYouTube + "\n" + CommonData.CheckInternetConnection + "\n" + CommonData.WantSolution;
        }

        public bool Succeeded
        {
            get { return this.succeeded; }
        }

        public void Dispose()
        {
            this.converter.Close();
            this.progressTimer.Dispose();
            this.conversionDone.Close();
            this.backgroundWorker.Dispose();
        }

        public bool IsStopped()
        {
            return this.stop;
        }

        public int Download(IProgressDlg progressDlg, ConversionJobs.DownloadContext context)
        {
            this.progressDlg = progressDlg;
            this.currentIndex = -1;
            this.currentNumber = -1;

            this.backgroundWorker.RunWorkerAsync(context);
            return 0;
        }

        public void UpdateProgress(int bytesReceived, ref short cancel)
        {
            if (this.downloader.Size != 0)
            {
                double donePercent = (double)(this.currentNumber * 100) / (double)this.videosNumber;
                double currentPercent = bytesReceived / ((double)this.downloader.Size * (double)this.videosNumber) * 100d;
                if (NeedsConversion() || !this.downloadOnly)
                {
                    this.backgroundWorker.ReportProgress((int)(donePercent + currentPercent / 2d));
                }
                else
                {
                    this.backgroundWorker.ReportProgress((int)(donePercent + currentPercent));
                }
            }
            Application.DoEvents();
            if (this.stop)
            {
                this.downloader.CancelProcess();
            }
            Application.DoEvents();
        }

        public void CancelDownload()
        {
            this.stop = true;
            this.lastOutputFolder = this.outputFolder;
            Application.DoEvents();

            if (this.backgroundWorker.IsBusy)
            {
                this.backgroundWorker.ReportProgress(-1, null);
                this.backgroundWorker.ReportProgress(-1, new ProcessingString(CommonData.CancelProcess, this.progressDlg.GetColor(ProgressColorKind.Error), true));
            }
            else
            {
                this.progressDlg.RemoveLastProcessString();
                this.progressDlg.AddProcessString(new ProcessingString(CommonData.CancelProcess, this.progressDlg.GetColor(ProgressColorKind.Error), true));
                this.progressDlg.DisplayMode = ProgressDisplayMode.Completed;
            }

            this.converter.Close();
        }

        public void CancelWorker()
        {
            this.backgroundWorker.CancelAsync();
        }

        internal static void SetCultureFromObject(object cultureName)
        {
            SetCulture(cultureName);
        }

        #endregion

        #region Private functions

        private static void SetCulture(object cultureName)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo((string)cultureName);
        }

        private void ProcessNextLink()
        {
            try
            {
                this.currentIndex++;

                DownloadingInfo item = this.downloadingInfos[this.currentIndex];

                if (!item.IsPlaylist)
                {
                    ProcessSingleVideo(item);
                    return;
                }

                if (YouTubeFunctions.PlaylistVideosCount(item) == 0)
                {
                    if (this.currentIndex < this.downloadingInfos.Count - 1)
                    {
                        ProcessNextLink();
                    }
                    else
                    {
                        CreateDvd();
                    }
                    return;
                }

                this.backgroundWorker.ReportProgress(-1, new ProcessingString(item.Title, global::FreeYouTubeToDVDConverter.Properties.Resources.videoFolder, StringTable.StringLookup.fh(5262), SystemColors.WindowText));

                ProcessNextPlaylistVideo(item);
            }
            catch (Exception exc)
            {
                this.log.Error(StringTable.StringLookup.fh(5296) + exc.Message);
                throw;
            }
        }

        private void ProcessNextPlaylistVideo(DownloadingInfo info)
        {
            try
            {
                info.DownloadingIndex += 1;

                DownloadingInfo child = info.childs[info.DownloadingIndex];

                if (!child.IsChecked)
                {
                    AdvancePlaylist(info);
                    return;
                }

                this.backgroundWorker.ReportProgress(-1, new ProcessingString(child.Title, global::FreeYouTubeToDVDConverter.Properties.Resources.movieCurrent, StringTable.StringLookup.fh(5360), this.progressDlg.GetColor(ProgressColorKind.Current), 1));
                this.backgroundWorker.ReportProgress(-1, new ProcessingString(CommonData.VideoDownloading, this.progressDlg.GetColor(ProgressColorKind.Current), true));

                DownloadVideo(child);
            }
            catch (Exception exc)
            {
                this.log.Error(StringTable.StringLookup.fh(5396) + exc.Message + StringTable.StringLookup.fh(5484) + exc.StackTrace);
                throw;
            }
        }

        private void AdvancePlaylist(DownloadingInfo info)
        {
            try
            {
                if (info.DownloadingIndex < info.VideosCount - 1)
                {
                    ProcessNextPlaylistVideo(info);
                    return;
                }

                if (this.currentIndex >= this.downloadingInfos.Count - 1)
                {
                    CreateDvd();
                }
                else
                {
                    ProcessNextLink();
                }
            }
            catch (Exception exc)
            {
                this.log.Error(StringTable.StringLookup.fh(5510) + exc.Message + StringTable.StringLookup.fh(5632) + exc.StackTrace);
                throw;
            }
        }

        private void ProcessSingleVideo(DownloadingInfo info)
        {
            this.backgroundWorker.ReportProgress(-1, new ProcessingString(info.Title, global::FreeYouTubeToDVDConverter.Properties.Resources.movieCurrent, StringTable.StringLookup.fh(5658), this.progressDlg.GetColor(ProgressColorKind.Current)));
            this.backgroundWorker.ReportProgress(-1, new ProcessingString(CommonData.VideoDownloading, this.progressDlg.GetColor(ProgressColorKind.Current), true));

            DownloadVideo(info);
        }

        #region Download video

        private void DownloadVideo(DownloadingInfo info)
        {
            this.currentNumber++;

            string errorText;
            YouTubeFunctions.YouTubeResult result = DownloadFile(info, out errorText);

            switch (result)
            {
                case YouTubeFunctions.YouTubeResult.NoErrors:
                    info.addDownloadedFileInfo(this.outputFile, this.qualityIndex);
                    FinishVideo(false);
                    break;

                case YouTubeFunctions.YouTubeResult.NoVideo:
                case YouTubeFunctions.YouTubeResult.NoVideoErrorBox:
                case YouTubeFunctions.YouTubeResult.SiteNotSupported:
                case YouTubeFunctions.YouTubeResult.NoLink:
                    ReportVideoResult(true, result, errorText);
                    break;

                case YouTubeFunctions.YouTubeResult.CannotSaveFile:
                case YouTubeFunctions.YouTubeResult.UnknownError:
                    this.succeeded = false;
                    this.statusMessage = this.errorMessage;
                    break;

                case YouTubeFunctions.YouTubeResult.NeedConversion:
                    if (ConvertVideo(this.outputFile, info))
                    {
                        info.addDownloadedFileInfo(this.outputFile, this.qualityIndex);
                        FinishVideo(false);
                    }
                    else if (!this.stop)
                    {
                        FinishVideo(true);
                    }
                    break;

                case YouTubeFunctions.YouTubeResult.ProcessStopped:
                    CancelWorker();
                    break;

                default:
                    break;
            }
        }

        private void FinishVideo(bool failed)
        {
            if (!failed && File.Exists(this.outputFile))
            {
                this.downloadedFiles.Add(this.outputFile);
            }

            ReportVideoResult(failed, YouTubeFunctions.YouTubeResult.NoErrors, string.Empty);
        }

        private void ReportVideoResult(bool failed, YouTubeFunctions.YouTubeResult result, string errorText)
        {
            this.backgroundWorker.ReportProgress((int)((float)((this.currentNumber + 1) * 100) / (float)this.videosNumber), null);

            string message = string.Empty;
            if (failed)
            {
                this.errorCount++;

                switch (result)
                {
                    case YouTubeFunctions.YouTubeResult.NoVideo:
                        message = CommonData.LinkNotContainVideo;
                        break;

                    case YouTubeFunctions.YouTubeResult.NoVideoErrorBox:
                        message = string.IsNullOrEmpty(errorText) ? CommonData.NoVideoData : errorText;
                        break;

                    case YouTubeFunctions.YouTubeResult.SiteNotSupported:
                        message = CommonData.NotYouTubeLink;
                        break;

                    default:
                        break;
                }
            }

            this.backgroundWorker.ReportProgress(-1, null);
            this.backgroundWorker.ReportProgress(-1, null);

            DownloadingInfo item = this.downloadingInfos[this.currentIndex];

            Color color = failed ? this.progressDlg.GetColor(ProgressColorKind.Error) : SystemColors.WindowText;
            Image image = failed ? global::FreeYouTubeToDVDConverter.Properties.Resources.movieError : global::FreeYouTubeToDVDConverter.Properties.Resources.movieSuccess;
            string iconKey = failed ? StringTable.StringLookup.fh(5730) : StringTable.StringLookup.fh(5694);

            if (item.IsPlaylist)
            {
                this.backgroundWorker.ReportProgress(-1, new ProcessingString(item.childs[item.DownloadingIndex].Title, image, iconKey, color, 1));
                if (!string.IsNullOrEmpty(message))
                {
                    MessageBox.Show(message, CommonData.Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                AdvancePlaylist(item);
                return;
            }

            this.backgroundWorker.ReportProgress(-1, new ProcessingString(item.Title, image, iconKey, color));
            if (!string.IsNullOrEmpty(message))
            {
                MessageBox.Show(message, CommonData.Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            if (this.currentIndex < this.downloadingInfos.Count - 1)
            {
                ProcessNextLink();
            }
            else
            {
                CreateDvd();
            }
        }

        private string GetOutputExtension()
        {
            switch (this.qualityIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    return StringTable.StringLookup.fh(5762);
                case 4:
                case 5:
                    return StringTable.StringLookup.fh(5774);
                case 6:
                case 7:
                case 8:
                    return StringTable.StringLookup.fh(5786);
                default:
                    return "";
            }
        }

        private YouTubeFunctions.VideoType GetVideoType()
        {
            switch (this.qualityIndex)
            {
                case 0:
                    return YouTubeFunctions.VideoType.Mp4HighDefinition4096;
                case 1:
                    return YouTubeFunctions.VideoType.Mp4HighDefinition1080;
                case 2:
                case 4:
                    return YouTubeFunctions.VideoType.Mp4HighDefinition720;
                case 3:
                case 5:
                    return YouTubeFunctions.VideoType.Mp4HighQuality;
                case 6:
                    return YouTubeFunctions.VideoType.FlvHighDefinitionNew;
                case 7:
                    return YouTubeFunctions.VideoType.FlvHighQualityNew;
                case 8:
                    return YouTubeFunctions.VideoType.FlvNormalQualityOld;
                default:
                    return YouTubeFunctions.VideoType.Unknown;
            }
        }

        private bool NeedsConversion()
        {
            switch (this.qualityIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 6:
                case 7:
                case 8:
                    return false;
                default:
                    return true;
            }
        }

        private bool TryUseDownloadedFile(DownloadingInfo info)
        {
            try
            {
                string fileName = info.getDownloadedFileName(this.qualityIndex);

                if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                {
                    return false;
                }

                if (!this.lastOutputFolder.Equals(this.outputFolder))
                {
                    return false;
                }

                this.outputFile = fileName;
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return false;
            }
        }

        private YouTubeFunctions.YouTubeResult DownloadFile(DownloadingInfo info, out string errorText)
        {
            errorText = string.Empty;
            YouTubeFunctions.YouTubeResult saveResult = YouTubeFunctions.YouTubeResult.NoErrors;
            YouTubeFunctions.YouTubeResult result = YouTubeFunctions.YouTubeResult.NoErrors;

            if (!TryUseDownloadedFile(info))
            {
                string folder = this.outputFolder;

                if (info.IsVideoFromPlaylist)
                {
                    YouTubeFunctions.FolderByPlaylistResult folderResult;
                    folder = YouTubeFunctions.FolderNameByPlaylistName(info, folder, out folderResult);

                    if (folderResult != default(YouTubeFunctions.FolderByPlaylistResult) || string.IsNullOrEmpty(folder))
                    {
                        string[] parts = new string[] { CommonData.CreateFileErrorPartOne, StringTable.StringLookup.fh(5798), folder, StringTable.StringLookup.fh(5806), CommonData.CreateFileErrorPartTwo };
                        MessageBox.Show(string.Concat(parts), CommonData.Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.backgroundWorker.ReportProgress(-1, null);
                        this.backgroundWorker.ReportProgress(-1, null);
                        this.backgroundWorker.ReportProgress(-1, new ProcessingString(info.Title, global::FreeYouTubeToDVDConverter.Properties.Resources.movieError, StringTable.StringLookup.fh(5814), this.progressDlg.GetColor(ProgressColorKind.Error), 1));
                        this.backgroundWorker.ReportProgress(-1, new ProcessingString(CommonData.ProcessStopped, this.progressDlg.GetColor(ProgressColorKind.Error)));
                        return YouTubeFunctions.YouTubeResult.CannotSaveFile;
                    }

                    this.createdFolders.Add(folder);
                }

                this.outputFile = YouTubeFunctions.MakeOutputName(FileUtils.MakeSafeName(info.Title), folder, GetOutputExtension());
                this.convertedFile = YouTubeFunctions.MakeOutputName(FileUtils.MakeSafeName(info.Title + StringTable.StringLookup.fh(5846)), folder, GetOutputExtension());

                YouTubeFunctions.VideoType videoType = GetVideoType();
                this.downloader.EnableMT = this.multiThreaded ? 1 : 0;
                result = YouTubeFunctions.YouTubeOpen(info.URL, this.downloader, videoType, out errorText, YouTubeFunctions.YouTubeProgramType.Downloader, out this.currentVideoType);

                if (result != YouTubeFunctions.YouTubeResult.NoErrors && result != YouTubeFunctions.YouTubeResult.NeedConversion)
                {
                    return result;
                }

                this.downloadOnly = result != YouTubeFunctions.YouTubeResult.NeedConversion;

                if (this.stop)
                {
                    if (File.Exists(this.outputFile))
                    {
                        File.Delete(this.outputFile);
                    }
                    return YouTubeFunctions.YouTubeResult.ProcessStopped;
                }

                try
                {
                    saveResult = YouTubeFunctions.YouTubeSave(this.downloader, this.outputFile);
                }
                catch (Exception e)
                {
                    YouTubeFunctions.OpenSaveVideoResult res = YouTubeFunctions.ParseException(e);
                    if (res == YouTubeFunctions.OpenSaveVideoResult.HttpRequestFailed)
                    {
                        this.backgroundWorker.ReportProgress(-1, null);
                        this.backgroundWorker.ReportProgress(-1, null);
                        this.backgroundWorker.ReportProgress(-1, new ProcessingString(CommonData.NoConnection, this.progressDlg.GetColor(ProgressColorKind.Error)));
                    }
                    else
                    {
                        if (res != YouTubeFunctions.OpenSaveVideoResult.WasCancelled)
                        {
                            this.backgroundWorker.ReportProgress(-1, null);
                            this.backgroundWorker.ReportProgress(-1, null);

                            MessageBox.Show(CommonData.CreateFileErrorPartOne + StringTable.StringLookup.fh(5870) + this.outputFile + StringTable.StringLookup.fh(5878) + CommonData.CreateFileErrorPartTwo, CommonData.Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            this.backgroundWorker.ReportProgress(-1, new ProcessingString(CommonData.ProcessStopped, this.progressDlg.GetColor(ProgressColorKind.Error)));
                        }
                    }
                    saveResult = YouTubeFunctions.YouTubeResult.UnknownError;
                }
            }
            else if (!this.stop)
            {
                return YouTubeFunctions.YouTubeResult.NoErrors;
            }

            if (this.stop)
            {
                if (File.Exists(this.outputFile))
                {
                    File.Delete(this.outputFile);
                }
                return YouTubeFunctions.YouTubeResult.ProcessStopped;
            }

            if (saveResult != YouTubeFunctions.YouTubeResult.NoErrors)
            {
                return saveResult;
            }

            if (NeedsConversion() || !this.downloadOnly)
            {
                return YouTubeFunctions.YouTubeResult.NeedConversion;
            }

            return result;
        }

        private void CreateDvd()
        {
            if (this.downloadedFiles.Count == 0)
            {
                this.succeeded = false;
                this.statusMessage = this.errorMessage;
                return;
            }

            try
            {
                foreach (string file in this.downloadedFiles)
                {
                    this.dvdCreater.MovieAdd(file);
                }
            }
            catch (Exception)
            {
                this.succeeded = false;
                this.statusMessage = CommonData.ConversionError;
            }

            BuildDvd();
        }

        private void BuildDvd()
        {
            this.backgroundWorker.ReportProgress(-1, new ProcessingString(""));
            this.backgroundWorker.ReportProgress(-1, new ProcessingString(this.dvdFolder, this.progressDlg.GetColor(ProgressColorKind.Current)));
            this.backgroundWorker.ReportProgress(-1, new ProcessingString(global::FreeYouTubeToDVDConverter.StringResources.DVDVideoCreation, this.progressDlg.GetColor(ProgressColorKind.Current), true));

            string tempFolder = Path.Combine(this.dvdFolder, StringTable.StringLookup.fh(5914));
            try
            {
                Directory.CreateDirectory(tempFolder);
                this.dvdCreater.SetTempDirectory(tempFolder);
            }
            catch (Exception)
            {
                tempFolder = this.dvdFolder;
                this.dvdCreater.SetTempDirectory(tempFolder);
            }

            IWizardDVDBase wizard = this.dvdCreater.GetWizard(this.dvdCreater.MovieCount == 1 ? 0 : 1) as IWizardDVDBase;
            wizard.Apply();

            bool saveFailed = false;
            try
            {
                this.dvdCreater.Save(this.dvdFolder);
            }
            catch (Exception)
            {
                saveFailed = true;
            }
            wizard.Close();

            try
            {
                Directory.Delete(tempFolder, true);
            }
            catch (Exception)
            {
            }

            if (this.stop)
            {
                CancelWorker();
                return;
            }

            this.backgroundWorker.ReportProgress(-1, null);
            this.backgroundWorker.ReportProgress(-1, null);
            this.backgroundWorker.ReportProgress(-1, new ProcessingString(this.dvdFolder));

            if (saveFailed)
            {
                this.succeeded = false;
                this.statusMessage = CommonData.ConversionError;
                return;
            }

            this.succeeded = true;
            this.statusMessage = CommonData.ConversionCompleteSuccessful;
        }

        #endregion

        #region BackgroundWorker functions

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ConversionJobs.DownloadContext context = (ConversionJobs.DownloadContext)e.Argument;
            this.downloader = (CHttpVideoDownloadClass)context.Downloader;
            this.downloader.Progress += UpdateProgress;
            this.downloadingInfos = context.Infos;
            this.videosNumber = context.StartIndex;
            this.qualityIndex = context.Concurrency;
            this.settingsIndex = context.Attempts;
            this.outputFolder = (string)context.Label;
            this.dvdFolder = (string)context.TargetPath;
            this.keepDownloadedFiles = context.AllowOverwrite;
            this.autoClose = context.IsSilent;
            this.multiThreaded = context.AllowResume;
            this.stop = false;
            this.errorCount = 0;
            this.succeeded = false;
            this.statusMessage = string.Empty;
            ProcessNextLink();
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage >= 0)
            {
                this.progressDlg.SetProgress(e.ProgressPercentage);
                return;
            }
            if (e.UserState == null)
            {
                this.progressDlg.RemoveLastProcessString();
                return;
            }
            this.progressDlg.AddProcessString(e.UserState as ProcessingString);
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!this.stop)
            {
                ProcessingCompleted(this.succeeded, this.statusMessage);
                return;
            }

            DeleteTemporaryFiles();
            this.Finished(null);
            this.succeeded = false;
        }

        #endregion

        #region Work with process

        private bool ConvertVideo(string fileName, DownloadingInfo info)
        {
            if (!VideoFunctions.OpenFileWithConverter(fileName, this.converter, false))
            {
                return false;
            }

            int bitrate;
            if (YouTubeFunctions.IsFlv(this.currentVideoType))
            {
                bitrate = this.currentVideoType == default(YouTubeFunctions.VideoType) ? 300000 : 900000;
            }
            else if (this.converter.OriginalVideoWidth > 480 && this.converter.OriginalVideoHeight > 360)
            {
                bitrate = 2300000;
            }
            else
            {
                bitrate = 900000;
            }

            Preset preset = new Preset(0, 0, 0.0, bitrate, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
            YouTubeFunctions.VideoType type = GetVideoType();

            if (NeedsConversion())
            {
                this.converter.SetOutputAudioFormat(1, preset.AudioBitrate, preset.AudioSampleRate, preset.AudioChannels);
                this.converter.SetOutputVideoFormat(1, preset.VideoWidth + 1073741824, preset.VideoHeight, preset.VideoFrameRate, preset.VideoBitrate);
            }
            else if (YouTubeFunctions.IsMp4(type))
            {
                this.converter.SetOutputAudioFormat(0, preset.AudioBitrate, preset.AudioSampleRate, preset.AudioChannels);
                this.converter.SetOutputVideoFormat(0, preset.VideoWidth + 1073741824, preset.VideoHeight, preset.VideoFrameRate, preset.VideoBitrate);
            }

            Application.DoEvents();

            try
            {
                this.converter.Save(this.convertedFile);
                this.progressTimer.Change(0, 100);
            }
            catch (Exception)
            {
                this.backgroundWorker.ReportProgress(-1, null);
                this.backgroundWorker.ReportProgress(-1, null);
                this.backgroundWorker.ReportProgress(-1, new ProcessingString(CommonData.ConversionError + StringTable.StringLookup.fh(5886) + CommonData.ProcessStopped, global::FreeYouTubeToDVDConverter.Properties.Resources.Error, StringTable.StringLookup.fh(5892), this.progressDlg.GetColor(ProgressColorKind.Error)));
                this.succeeded = false;
                this.statusMessage = this.errorMessage;
                return false;
            }

            this.conversionDone.WaitOne();

            if (this.stop && File.Exists(this.outputFile))
            {
                File.Delete(this.outputFile);
            }

            return !this.stop;
        }

        private void UpdateConvertProgress(object state)
        {
            if (this.converter.GetTimeProcessed() != -1.0)
            {
                int num = (int)((double)(this.currentNumber * 100) / (double)this.videosNumber + 100d / (this.videosNumber * 2) + this.converter.GetTimeProcessed() * 100d / (this.converter.Duration * this.videosNumber * 2d));
                this.backgroundWorker.ReportProgress(num, null);
                return;
            }

            this.progressTimer.Change(-1, 0);

            if (File.Exists(this.outputFile))
            {
                File.Delete(this.outputFile);
            }
            File.Move(this.convertedFile, this.outputFile);
            if (File.Exists(this.convertedFile))
            {
                File.Delete(this.convertedFile);
            }

            this.conversionDone.Set();
        }

        private void OnConverterProgress(ref short progress)
        {
            this.backgroundWorker.ReportProgress(progress, null);
            Application.DoEvents();
            if (this.stop)
            {
                progress = -1;
            }
        }

        private void CloseProgress()
        {
            this.progressDlg.HideAndClear();
            this.stop = false;
            DeleteTemporaryFiles();
            Application.DoEvents();
        }

        private void ProcessingCompleted(bool success, string message)
        {
            this.lastOutputFolder = this.outputFolder;
            DeleteTemporaryFiles();

            if (success && this.autoClose && this.settingsIndex == 2)
            {
                CloseProgress();
                return;
            }

            if (success)
            {
                Functions.PlayFinishSound(Functions.FinishSound.Success);
                this.progressDlg.AddProcessString(new ProcessingString(message, global::FreeYouTubeToDVDConverter.Properties.Resources.Success, StringTable.StringLookup.fh(5950), this.progressDlg.GetColor(ProgressColorKind.Success)));
                this.progressDlg.DisplayMode = ProgressDisplayMode.Completed;
                RunBurner();
                return;
            }

            Functions.PlayFinishSound(Functions.FinishSound.Stopped);

            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            if (message.Equals(this.errorMessage))
            {
                YouTubeFunctions.ShowFaq(2, message);
            }
            else
            {
                this.progressDlg.AddProcessString(new ProcessingString(message, global::FreeYouTubeToDVDConverter.Properties.Resources.Error, StringTable.StringLookup.fh(5976), this.progressDlg.GetColor(ProgressColorKind.Error)));
            }
        }

        private void DeleteTemporaryFiles()
        {
            int count = this.dvdCreater.MovieCount;
            for (int i = 0; i < count; i++)
            {
                this.dvdCreater.MovieRemoveAt(0);
            }

            if (!this.keepDownloadedFiles)
            {
                try
                {
                    foreach (string file in this.downloadedFiles)
                    {
                        File.Delete(file);
                    }

                    foreach (string folder in this.createdFolders)
                    {
                        if (Directory.Exists(folder) && Directory.GetDirectories(folder).Length == 0 && Directory.GetFiles(folder).Length == 0)
                        {
                            Directory.Delete(folder, true);
                        }
                    }
                }
                catch (Exception)
                {
                    this.downloadedFiles.Clear();
                    this.createdFolders.Clear();
                    return;
                }
            }

            this.createdFolders.Clear();
            this.downloadedFiles.Clear();
        }

        private void RunBurner()
        {
            if (this.settingsIndex >= 2)
            {
                return;
            }

            string burnerPath = "";
            try
            {
                Regedit regedit = new Regedit(Programs.APP_PATHS_REGISTRY_KEY, Regedit.HKEY.HKEY_LOCAL_MACHINE, false);
                burnerPath = regedit.GetValue(Programs.ID.FreeDVDVideoBurner.ToString(), "");
            }
            catch (Exception)
            {
                this.log.Error(StringTable.StringLookup.fh(5998));
                return;
            }

            if (!File.Exists(burnerPath))
            {
                return;
            }

            string strParams = StringTable.StringLookup.fh(6102) + this.dvdFolder + StringTable.StringLookup.fh(6108);
            strParams = strParams + StringTable.StringLookup.fh(6114);
            if (this.settingsIndex == 1)
            {
                strParams = strParams + StringTable.StringLookup.fh(6140);
            }

            Process process = new Process();
            process.StartInfo.FileName = burnerPath;
            process.StartInfo.Arguments = strParams;
            process.Start();

            CloseProgress();
        }

        #endregion

        #endregion

        #endregion
    }
}

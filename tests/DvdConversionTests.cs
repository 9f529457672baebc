using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using FreeYouTubeToDVDConverter;
using Microsoft.Win32;
using Xunit;
using Main = FreeYouTubeToDVDConverter.Main;

namespace Tests
{
    /// <summary>The video-site stand-in (stubs/VideoSite/site.py) on 127.0.0.1 serving videos made by ffmpeg: clip, gone,
    /// alpha and beta (mp4, 1 s), flash (flv, 2 s: asked for as mp4 it needs conversion), slow (flv, 20 s), long (2.5 h,
    /// more than one DVD holds), and the playlists (also users) "tour" (tour_a, tour_b, tour_c) and "trip" (trip_one,
    /// trip_two, trip_three).</summary>
    public sealed class VideoSiteFixture : IDisposable
    {
        private Process server;
        private readonly string script;
        public readonly string Root = Path.Combine(Path.GetTempPath(), "dvdsite-" + Guid.NewGuid().ToString("N"));
        public string Base;

        public VideoSiteFixture()
        {
            Directory.CreateDirectory(Path.Combine(Root, "tour"));
            Directory.CreateDirectory(Path.Combine(Root, "trip"));
            string clip = "-nostdin -v error -f lavfi -i testsrc=size=96x64:rate=25 -f lavfi -i sine -shortest -pix_fmt yuv420p -t ";
            foreach (string name in new[] { "clip.mp4", "gone.mp4", "alpha.mp4", "beta.mp4", "tour/tour_a.mp4", "tour/tour_b.mp4", "tour/tour_c.mp4",
                "trip/trip_one.mp4", "trip/trip_two.mp4", "trip/trip_three.mp4" })
                Run("ffmpeg", clip + "1 \"" + Path.Combine(Root, name) + "\"");
            Run("ffmpeg", "-nostdin -v error -f lavfi -i color=size=16x16:rate=1 -t 9000 -pix_fmt yuv420p \"" + Path.Combine(Root, "long.mp4") + "\"");
            Run("ffmpeg", clip + "2 -c:v flv1 -c:a mp3 \"" + Path.Combine(Root, "flash.flv") + "\"");
            Run("ffmpeg", clip + "20 -c:v flv1 -c:a mp3 \"" + Path.Combine(Root, "slow.flv") + "\"");
            script = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(script, "stubs/VideoSite/site.py")))
                script = Path.GetDirectoryName(script);
            Restart("0");
        }

        /// <summary>Starts the site anew on its port, serving the files the folder holds now.</summary>
        public void Restart(string port = null)
        {
            if (server != null)
            {
                server.Kill();
                server.WaitForExit();
            }
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(script, "stubs/VideoSite/site.py") + "\" \"" + Root + "\" " + (port ?? new Uri(Base).Port.ToString()))
            { UseShellExecute = false, RedirectStandardOutput = true });
            Base = "http://127.0.0.1:" + server.StandardOutput.ReadLine().Split(' ')[1];
            Environment.SetEnvironmentVariable("VIDEO_SITE_URL", Base);
        }

        public string Video(string id, string list = null)
        {
            Environment.SetEnvironmentVariable("VIDEO_SITE_URL", Base);
            return Base + "/watch?v=" + id + (list == null ? "" : "&list=" + list);
        }

        internal static void Run(string file, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
                p.WaitForExit();
        }

        public void Dispose()
        {
            server.Kill();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>Convert, from the main window: download, convert when needed, author the DVD folder, then burn or not.</summary>
    public class DvdConversionTests : IClassFixture<VideoSiteFixture>, IDisposable
    {
        private readonly VideoSiteFixture site;
        private readonly string output = Path.Combine(Path.GetTempPath(), "dvdout-" + Guid.NewGuid().ToString("N"));
        private readonly string burnLog;

        public DvdConversionTests(VideoSiteFixture site)
        {
            this.site = site;
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\AlnoZa\FreeYouTubeToDVDConverter", false);
            Directory.CreateDirectory(output);
            burnLog = Path.Combine(output, "burn.log");
            Environment.SetEnvironmentVariable("MEDIASUITE_BURNER_LOG", burnLog);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Programs.APP_PATHS_REGISTRY_KEY))
                key.SetValue(Programs.ID.FreeDVDVideoBurner.ToString(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DvdBurner.exe"));
        }

        public void Dispose()
        {
            DvdConverterTests.CloseWindows();
            Directory.Delete(output, true);
        }

        private static object Get(object target, string field, Type type = null)
        {
            return (type ?? target.GetType()).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        private static Main Start(params string[] links)
        {
            Clipboard.SetText(string.Join("\r\n", links));
            Main main = new Main();
            using (new DialogAnswers(DialogAnswers.Box(DialogResult.Cancel)))
            {
                main.Show();
                Application.DoEvents();
            }
            ((Button)Get(main, "pasteButton")).PerformClick();
            return main;
        }

        /// <summary>Presses Convert into the DVD folder with the burner choice given; message boxes are answered OK and
        /// recorded, the progress window is stopped at its first line when asked and closed once complete (or after 2 minutes).</summary>
        private List<string> Convert(Main main, int burnerChoice, List<string> lines, bool stop = false)
        {
            ((TextBox)Get(main, "OutputFolderBox")).Text = output;
            Stopwatch clock = Stopwatch.StartNew();
            using (DialogAnswers answers = new DialogAnswers(form =>
            {
                BurnerSelection burner = form as BurnerSelection;
                ProgressView progress = form as ProgressView;
                if (burner != null)
                {
                    burner.Index = burnerChoice;
                    burner.DialogResult = DialogResult.OK;
                }
                else if (progress != null && stop && ConverterWindowTests.ProgressLines(progress).Length > 0)
                {
                    stop = false;
                    ((Button)Get(progress, "stopButton", typeof(FormProgress))).PerformClick();
                    return false;
                }
                else if (progress != null && (progress.DisplayMode == ProgressDisplayMode.Completed || clock.Elapsed.TotalMinutes > 2))
                {
                    lines.AddRange(ConverterWindowTests.ProgressLines(progress));
                    progress.HideAndClear();
                }
                else if (form.GetType().Name.Contains("MessageBox"))
                    form.DialogResult = DialogResult.OK;
                else
                    return false;
                return !(form is BurnerSelection || form is ProgressView);
            }))
            {
                ((Button)Get(main, "convertButton")).PerformClick();
                return answers.Seen;
            }
        }

        /// <summary>The number of titles in the DVD folder (the title search pointer table of VIDEO_TS.IFO).</summary>
        private int Titles()
        {
            byte[] ifo = File.ReadAllBytes(Path.Combine(output, "VIDEO_TS", "VIDEO_TS.IFO"));
            int table = ((ifo[0xC4] << 24) | (ifo[0xC5] << 16) | (ifo[0xC6] << 8) | ifo[0xC7]) * 2048;
            return (ifo[table] << 8) | ifo[table + 1];
        }

        private string Probe(string file)
        {
            using (Process p = Process.Start(new ProcessStartInfo("ffprobe", "-v error -show_entries stream=codec_name -of csv=p=0 \"" + file + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true }))
                return p.StandardOutput.ReadToEnd();
        }

        [Fact]
        public void TwoLinksBecomeADvdFolderWithATitleEachAndTheBurnerGetsTheFolder()
        {
            using (Main main = Start(site.Video("clip"), site.Video("flash")))
            {
                Assert.Empty(Convert(main, 0, new List<string>()));
                Assert.Equal(2, Titles());
                Assert.Contains("mpeg2video", Probe(Path.Combine(output, "VIDEO_TS", "VTS_01_1.VOB")));
                Assert.True(File.Exists(Path.Combine(output, "VIDEO_TS", "VTS_01_0.IFO")));
                Assert.Contains(output, File.ReadAllText(burnLog));
                Assert.False(((ProgressView)Get(main, "ProgressView")).Visible);
            }
        }

        [Fact]
        public void APlaylistConvertsItsCheckedVideosAndTheFolderOnlyChoiceBurnsNothing()
        {
            using (Main main = Start(site.Base + "/playlist?list=tour"))
            {
                DownloadingInfo playlist = (DownloadingInfo)((ListView)Get(main, "videoListView")).Items[0].Tag;
                playlist.childs[1].IsChecked = false;
                List<string> lines = new List<string>();
                Assert.Empty(Convert(main, 2, lines));
                Assert.Equal(2, Titles());
                Assert.Equal(new[] { "tour", "tour_a", "tour_c", "", output, CommonData.ConversionCompleteSuccessful }, lines);
                Assert.False(File.Exists(burnLog));
            }
        }

        [Fact]
        public void AVideoGoneFromTheSiteIsReportedAndTheOtherStillConverts()
        {
            using (Main main = Start(site.Video("gone"), site.Video("clip")))
            {
                File.Delete(Path.Combine(site.Root, "gone.mp4"));
                site.Restart();
                List<string> lines = new List<string>();
                List<string> boxes = Convert(main, 2, lines);
                Assert.Single(boxes);
                Assert.Equal(new[] { "gone", "clip", "", output, CommonData.ConversionCompleteSuccessful }, lines);
                Assert.Equal(1, Titles());
            }
        }

        [Fact]
        public void StopEndsTheConversionWithItsMessageAndLeavesNoDvdNorDownloads()
        {
            string downloads = Path.Combine(Path.GetTempPath(), "FreeYouTubeToDVDConverter");
            using (Main main = Start(site.Video("slow"), site.Video("clip")))
            {
                List<string> lines = new List<string>();
                Assert.Empty(Convert(main, 0, lines, true));
                Assert.Contains(CommonData.CancelProcess, lines);
                Assert.False(Directory.Exists(Path.Combine(output, "VIDEO_TS")));
                Assert.False(File.Exists(burnLog));
                Assert.Empty(Directory.GetFiles(downloads, "slow*"));
            }
        }
    }
}

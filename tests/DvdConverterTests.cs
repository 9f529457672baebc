using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using Microsoft.Win32;
using Xunit;
using Main = FreeYouTubeToDVDConverter.Main;

namespace Tests
{
    /// <summary>Answers the dialogs the program opens while a test drives it, and records what they said.</summary>
    internal sealed class DialogAnswers : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly Dictionary<Form, int> unexpected = new Dictionary<Form, int>();
        public readonly List<string> Seen = new List<string>();

        public DialogAnswers(Func<Form, bool> answer)
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!form.Visible || !form.Modal)
                        continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Seen.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    if (answer(form))
                        continue;
                    Seen.RemoveAt(Seen.Count - 1);
                    // a dialog the test does not expect is closed after 10 s, so that the test fails instead of hanging
                    int ticks;
                    unexpected.TryGetValue(form, out ticks);
                    unexpected[form] = ++ticks;
                    if (ticks == 100)
                        form.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
        }

        /// <summary>A message box is closed with this result.</summary>
        public static Func<Form, bool> Box(DialogResult result)
        {
            return form =>
            {
                if (!form.GetType().Name.Contains("MessageBox"))
                    return false;
                form.DialogResult = result;
                return true;
            };
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    public class DvdConverterTests : IClassFixture<VideoSiteFixture>, IDisposable
    {
        private readonly VideoSiteFixture site;

        public DvdConverterTests(VideoSiteFixture site)
        {
            this.site = site;
            Dispose();
        }

        public void Dispose()
        {
            CloseWindows();
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\AlnoZa\FreeYouTubeToDVDConverter", false);
        }

        /// <summary>Closes the program's windows that a test left open, so that their timers stop.</summary>
        internal static void CloseWindows()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                if (form is Main)
                    form.Dispose();
            Application.DoEvents();
        }

        private static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        private static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static ListView List(Main main)
        {
            return (ListView)Get(main, "videoListView");
        }

        private static void Paste(Main main, params string[] links)
        {
            Clipboard.SetText(string.Join("\r\n", links));
            Call(main, "OnRefreshTick", main, EventArgs.Empty);
            ((Button)Get(main, "pasteButton")).PerformClick();
        }

        private static Main Start()
        {
            Main main = new Main();
            using (new DialogAnswers(DialogAnswers.Box(DialogResult.Cancel)))
            {
                main.Show();
                Application.DoEvents();
            }
            return main;
        }

        private static string[] Column(ListView list, int column)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
        }

        [Fact]
        public void StartOpensTheMainWindowAndStopsWithAMessageWhenThePresetsAreMissing()
        {
            MethodInfo run = typeof(Main).Assembly.GetType("Launcher.AppStartup").GetMethod("RunApplication", BindingFlags.NonPublic | BindingFlags.Static);
            bool opened = false;
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    if (form is Main && form.Visible && Application.MessageLoop)
                    {
                        opened = true;
                        form.Close();
                        Application.ExitThread();
                    }
            };
            closer.Start();
            using (new DialogAnswers(DialogAnswers.Box(DialogResult.Cancel)))
                run.Invoke(null, null);
            Assert.True(opened);

            string presets = Path.Combine(Path.GetDirectoryName(typeof(Main).Assembly.Location), "DvdPresets.txt");
            File.Move(presets, presets + ".away");
            try
            {
                using (DialogAnswers answers = new DialogAnswers(DialogAnswers.Box(DialogResult.OK)))
                {
                    opened = false;
                    run.Invoke(null, null);
                    Assert.Equal(new[] { CommonData.FailedToLoadPresets }, answers.Seen);
                }
                Assert.False(opened);
            }
            finally
            {
                closer.Dispose();
                File.Move(presets + ".away", presets);
            }
        }

        [Fact]
        public void PastedVideosAndPlaylistShowTitlesAndDurationsAndADuplicateIsRefused()
        {
            using (Main main = Start())
            {
                Paste(main, site.Video("alpha"), site.Video("beta"), site.Base + "/playlist?list=trip");
                ListView list = List(main);
                Assert.Equal(new[] { "alpha", "beta", "trip" }, Column(list, 0));
                Assert.Equal(new[] { "00:00:01", "00:00:01", "00:00:03" }, Column(list, 2));
                DownloadingInfo playlist = (DownloadingInfo)list.Items[2].Tag;
                Assert.True(playlist.IsPlaylist);
                Assert.Equal(new[] { "trip_one", "trip_three", "trip_two" }, playlist.childs.Select(c => c.Title));

                using (DialogAnswers answers = new DialogAnswers(DialogAnswers.Box(DialogResult.OK)))
                {
                    Paste(main, site.Video("beta"));
                    Assert.Single(answers.Seen);
                    Assert.Contains(CommonData.VideoAlreadyInList, answers.Seen[0]);
                }
                Assert.Equal(3, list.Items.Count);
            }
        }

        [Fact]
        public void UserLinksAddTheUsersVideosOrPlaylists()
        {
            using (Main main = Start())
            {
                Paste(main, site.Base + "/user/trip", site.Base + "/user/trip/playlists");
                ListView list = List(main);
                Assert.Equal(2, list.Items.Count);
                Assert.Equal(3, ((DownloadingInfo)list.Items[0].Tag).childs.Count);
                Assert.Equal(site.Base + "/playlist?list=trip", ((DownloadingInfo)list.Items[1].Tag).URL);

                // links that fail show the site's error; the answer that goes on past it (Cancel) adds the next link
                using (DialogAnswers answers = new DialogAnswers(DialogAnswers.Box(DialogResult.Cancel)))
                {
                    Paste(main, site.Base + "/user/nobody/playlists", site.Base + "/playlist?list=nothing", site.Video("alpha"));
                    Assert.Equal(2, answers.Seen.Count);
                }
                Assert.Equal("alpha", list.Items[2].Text);
            }
        }

        [Fact]
        public void SizeEstimateWarnsWhenTheVideosDoNotFitOnADvd()
        {
            using (Main main = Start())
            {
                Paste(main, site.Video("alpha"));
                Assert.False((bool)Get(main, "KeepExistingOutput"));
                Paste(main, site.Video("long"));
                Assert.True((bool)Get(main, "KeepExistingOutput"));
                Assert.Equal(((Control)Get(main, "sizeIndicatorLeft")).Width, ((Control)Get(main, "sizeIndicatorRight")).Width);
            }
        }

        [Fact]
        public void VideoInPlaylistLinkAsksWhetherToAddTheWholePlaylist()
        {
            using (Main main = Start())
            {
                DialogResult reply = DialogResult.Yes;
                using (DialogAnswers answers = new DialogAnswers(form =>
                {
                    if (!(form is AlnoZa.DialogForms.CheckedMessageBox))
                        return false;
                    form.DialogResult = reply;
                    return true;
                }))
                {
                    Paste(main, site.Video("trip_two", "trip"));
                    reply = DialogResult.No;
                    Paste(main, site.Video("trip_one", "trip"));
                    Assert.Equal(2, answers.Seen.Count);
                }
                ListView list = List(main);
                Assert.Equal(new[] { "trip", "trip_one" }, Column(list, 0));
                Assert.True(((DownloadingInfo)list.Items[0].Tag).IsPlaylist);
                Assert.False(((DownloadingInfo)list.Items[1].Tag).IsPlaylist);
            }
        }

        [Fact]
        public void LinksTheSiteDoesNotKnowShowTheirErrorAndAddNothing()
        {
            using (Main main = Start())
            using (DialogAnswers answers = new DialogAnswers(DialogAnswers.Box(DialogResult.No)))
            {
                Paste(main, site.Video("missing"));
                Paste(main, "http://example.invalid/watch?v=alpha");
                Assert.Equal(2, answers.Seen.Count);
                Assert.Contains("This video does not exist.", answers.Seen[0]);
                Assert.Contains(CommonData.URLNotContainYTVideos, answers.Seen[1]);
                Assert.Empty(List(main).Items);
            }
        }

        [Fact]
        public void PlaylistDialogKeepsOnlyTheCheckedVideos()
        {
            using (Main main = Start())
            {
                Paste(main, site.Base + "/playlist?list=trip");
                ListView list = List(main);
                list.Items[0].Selected = true;
                using (new DialogAnswers(form =>
                {
                    if (!(form is FreeYouTubeToDVDConverter.YouTubePlaylistForm))
                        return false;
                    ((ListView)Get(form, "videosList")).Items[1].Checked = false;
                    ((Button)Get(form, "buttonOk")).PerformClick();
                    return true;
                }))
                    ((Button)Get(main, "playlistButton")).PerformClick();
                DownloadingInfo playlist = (DownloadingInfo)list.Items[0].Tag;
                Assert.Equal(new[] { true, false, true }, playlist.childs.Select(c => c.IsChecked));
                Assert.Equal("00:00:02", list.Items[0].SubItems[2].Text);
                Assert.StartsWith("2", list.Items[0].SubItems[1].Text);
            }
        }

        [Fact]
        public void PlaylistDialogReturnsToAWorkingWindowAfterOkAndCancel()
        {
            using (Main main = Start())
            {
                Paste(main, site.Base + "/playlist?list=trip");
                List(main).Items[0].Selected = true;
                foreach (string button in new[] { "buttonOk", "buttonCancel" })
                {
                    using (new DialogAnswers(form =>
                    {
                        if (!(form is FreeYouTubeToDVDConverter.YouTubePlaylistForm))
                            return false;
                        ((ListView)Get(form, "videosList")).Items[1].Checked = button == "buttonCancel";
                        ((Button)Get(form, button)).PerformClick();
                        return true;
                    }))
                        ((Button)Get(main, "playlistButton")).PerformClick();
                    Assert.True(main.Enabled);
                }
                Assert.Equal(new[] { true, false, true }, ((DownloadingInfo)List(main).Items[0].Tag).childs.Select(c => c.IsChecked));
            }
        }

        [Fact]
        public void ClearEmptiesTheList()
        {
            using (Main main = Start())
            {
                Paste(main, site.Video("alpha"), site.Video("beta"), site.Video("clip"), site.Video("trip_one"), site.Video("tour_a"));
                Assert.Equal(5, List(main).Items.Count);
                ((ToolStripMenuItem)Get(main, "clearMenuItem")).PerformClick();
                Assert.Empty(List(main).Items);
            }
        }

        [Fact]
        public void AStartWithAnUnreadablePresetsFileShowsOneErrorReport()
        {
            MethodInfo run = typeof(Main).Assembly.GetType("Launcher.AppStartup").GetMethod("RunApplication", BindingFlags.NonPublic | BindingFlags.Static);
            string presets = Path.Combine(Path.GetDirectoryName(typeof(Main).Assembly.Location), "DvdPresets.txt");
            File.Move(presets, presets + ".away");
            File.WriteAllText(presets, "720;576;x;0;0;0;0;0;0;a;b;c;d;e");
            Stopwatch open = new Stopwatch();
            try
            {
                // the report stays open for 2 s, so that a timer of the unfinished window would tick under it
                using (DialogAnswers answers = new DialogAnswers(form =>
                {
                    open.Start();
                    if (!(form is AlnoZa.DialogForms.ErrorReportForm) || open.ElapsedMilliseconds < 2000)
                        return false;
                    form.DialogResult = DialogResult.OK;
                    return true;
                }))
                {
                    run.Invoke(null, null);
                    Assert.Single(answers.Seen);
                }
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form.Visible);
            }
            finally
            {
                File.Delete(presets);
                File.Move(presets + ".away", presets);
            }
        }

        [Fact]
        public void ListEditsMoveRemoveCopyAndClear()
        {
            using (Main main = Start())
            {
                Paste(main, site.Video("alpha"), site.Video("beta"), site.Video("trip_one"));
                ListView list = List(main);
                list.SelectedItems.Clear();
                list.Items[2].Selected = true;
                ((Button)Get(main, "moveUpButton")).PerformClick();
                Assert.Equal(new[] { "alpha", "trip_one", "beta" }, Column(list, 0));
                list.SelectedItems.Clear();
                list.Items[0].Selected = true;
                ((Button)Get(main, "moveDownButton")).PerformClick();
                Assert.Equal(new[] { "trip_one", "alpha", "beta" }, Column(list, 0));

                list.SelectedItems.Clear();
                list.Items[0].Selected = true;
                list.Items[2].Selected = true;
                Call(main, "CopyAllItemsToClipboard", main, EventArgs.Empty);
                Assert.StartsWith("trip_one", Clipboard.GetText());
                Assert.EndsWith("beta", Clipboard.GetText());
                Call(main, "CopySelectedUrls", main, EventArgs.Empty);
                Assert.StartsWith(site.Video("trip_one"), Clipboard.GetText());
                ((Button)Get(main, "removeButton")).PerformClick();
                Assert.Equal(new[] { "alpha" }, Column(list, 0));

                Call(main, "ClearList", main, EventArgs.Empty);
                Assert.Empty(list.Items);
            }
        }

        [Fact]
        public void OptionsAreStoredAndReadBackAndTheProxyIsUsed()
        {
            using (Main main = Start())
            {
                using (new DialogAnswers(form =>
                {
                    if (!(form is FreeYouTubeToDVDConverter.OptionsForm))
                        return false;
                    ((CheckBox)Get(form, "checkBoxAutopasteURL")).Checked = true;
                    ((CheckBox)Get(form, "checkBoxUseProxy")).Checked = true;
                    ((TextBox)Get(form, "textBoxProxyAddress")).Text = "127.0.0.1";
                    ((TextBox)Get(form, "textBoxProxyPort")).Text = "9";
                    ((Button)Get(form, "Ok")).PerformClick();
                    return true;
                }))
                    ((Button)Get(main, "optionsButton")).PerformClick();
                main.Close();
            }

            Clipboard.SetText(site.Video("alpha"));
            using (DialogAnswers answers = new DialogAnswers(form =>
            {
                if (form is FreeYouTubeToDVDConverter.OptionsForm)
                {
                    Assert.True(((CheckBox)Get(form, "checkBoxAutopasteURL")).Checked);
                    Assert.True(((CheckBox)Get(form, "checkBoxUseProxy")).Checked);
                    Assert.Equal("9", ((TextBox)Get(form, "textBoxProxyPort")).Text);
                    form.DialogResult = DialogResult.Cancel;
                    return true;
                }
                if (!form.GetType().Name.Contains("MessageBox"))
                    return false;
                return DialogAnswers.Box(Get(form, "msgbox_text").ToString().Contains(CommonData.CheckInternetConnection) ? DialogResult.Cancel : DialogResult.Yes)(form);
            }))
            using (Main main = new Main())
            {
                main.Show();
                Application.DoEvents();
                ((Button)Get(main, "optionsButton")).PerformClick();
                // the auto-paste at the start went through the proxy, where nothing listens: nothing was added
                Assert.Empty(List(main).Items);
                // pasting by hand reports the failure and offers to turn the proxy off; with it off the link is added
                Paste(main, site.Video("alpha"));
                Assert.Equal(new[] { "alpha" }, Column(List(main), 0));
                Assert.Contains(answers.Seen, text => text.Contains(CommonData.CheckInternetConnection));
                main.Close();
            }

            using (Main main = Start())
                Assert.Equal(new[] { "alpha" }, Column(List(main), 0));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  /// <summary>The video converter's conversion and dialogs from its window (009 FreeVideoToApp.Main): convert with
  /// progress, errors per file, stop, shutdown option, command line, name mask, tags, preset editor, audio preview, options.</summary>
  public class ConverterJobsTests : ConverterWindowTests
  {
    public ConverterJobsTests()
    {
      Directory.CreateDirectory(Path.Combine(dir, "out"));
      Registry.CurrentUser.CreateSubKey(RegKey).SetValue("LastOutputFolder", Path.Combine(dir, "out"));
    }

    public override void Dispose()
    {
      Environment.SetEnvironmentVariable("MEDIASUITE_SHUTDOWN_LOG", null);
      base.Dispose();
    }

    private static T Get<T>(object o, string field)
    {
      return (T)Get(o, field);
    }

    private static void Pump(Func<bool> until, int milliseconds)
    {
      DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
      while (!until() && DateTime.Now < end)
      {
        Application.DoEvents();
        System.Threading.Thread.Sleep(20);
      }
    }

    /// <summary>Acts in the next visible window of type T (a modal one) until the action returns true.</summary>
    private static void WhenShown<T>(Func<T, bool> action) where T : Form
    {
      Timer timer = new Timer { Interval = 100 };
      timer.Tick += delegate
      {
        T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        if (form != null && action(form))
          timer.Dispose();
      };
      timer.Start();
    }

    private static Button ButtonOf(Form form, string text)
    {
      return form.Controls.OfType<Button>().First(b => b.Text == text);
    }

    /// <summary>Presses Convert; returns the progress window's lines once complete, closing it as the user does.</summary>
    private static string[] Convert(FreeVideoToApp.Main main)
    {
      string[] lines = null;
      WhenShown<FormProgress>(p =>
      {
        if (p.DisplayMode != ProgressDisplayMode.Completed)
          return false;
        lines = ProgressLines(p);
        ButtonOf(p, "Close").PerformClick();
        return true;
      });
      Click(main, "convertButton");
      return lines;
    }

    /// <summary>The output of that name (the output folder's path is joined with a hidden-string separator, see README).</summary>
    private string Output(string name)
    {
      return Directory.GetFiles(dir, "*" + name, SearchOption.AllDirectories).Single();
    }

    [Fact]
    public void Convert_TwoFiles_ShowsProgressLinesAndWritesOutputsThatFfprobeReads()
    {
      string[] files = MakeMedia("clip.avi", "tone.wav", "clip.wav");
      FreeVideoToApp.Main main = Start(files);
      string title = main.Text;

      string[] lines = Convert(main);

      Assert.Equal(new[] { files[0], files[1], files[2], AlnoZa.Resources.CommonData.ProcessCompletedSuccessfully }, lines);
      Assert.Equal(title, main.Text);
      Assert.Equal("video|640|360;audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(Output("clip.mp4")));
      Assert.Equal("audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(Output("tone.mp4")));
      // Two inputs of one name get two outputs.
      Assert.Equal("audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(Output("clip_1.mp4")));
    }

    [Fact]
    public void Convert_AFileThatCannotBeRead_IsListedAsAnErrorWhileTheOtherConverts()
    {
      string[] files = MakeMedia("broken.avi", "clip.avi");
      FreeVideoToApp.Main main = Start(files);
      File.WriteAllText(files[0], "no longer a video");

      string[] lines = Convert(main);

      Assert.Equal(new[] { files[0], files[1], AlnoZa.Resources.CommonData.SomeFilesNotConverted }, lines);
      Assert.Empty(Directory.GetFiles(dir, "*broken.mp4"));
      Assert.Equal("video|640|360;audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(Output("clip.mp4")));
    }

    [Fact]
    public void Convert_Stop_CancelsTheJobAndClosesTheProgressWindow()
    {
      string video = MakeVideo(Path.Combine(dir, "long.avi"), 120);
      FreeVideoToApp.Main main = Start(video);
      Get<AlnoZa.Controls.DoubleCombo>(main, "presetCombo").SelectedIndex = 1;     // MP4 HD: slow enough to stop
      FormProgress progress = null;
      WhenShown<FormProgress>(p =>
      {
        if (ProgressLines(p).Length == 0)
          return false;
        progress = p;
        ButtonOf(p, AlnoZa.Resources.CommonData.Stop).PerformClick();
        return true;
      });
      Click(main, "convertButton");

      Assert.NotNull(progress);
      Assert.False(progress.Visible);
      Assert.Empty(ProgressLines(progress));
      Assert.Empty(Directory.GetFiles(dir, "*long.mp4", SearchOption.AllDirectories));
      Assert.Empty(Directory.GetFiles(dir, "~*", SearchOption.AllDirectories));
    }

    [Fact]
    public void Convert_WithTheShutdownOption_HandsTheRequestToTheStandInAndCloses()
    {
      string log = Path.Combine(dir, "shutdown.log");
      Environment.SetEnvironmentVariable("MEDIASUITE_SHUTDOWN_LOG", log);
      Registry.CurrentUser.CreateSubKey(RegKey).SetValue(FreeVideoToApp.OptionsForm.ConvertShutdown_PN, 1);
      FreeVideoToApp.Main main = Start(MakeMedia("clip.avi"));
      Click(main, "convertButton");        // returns when the progress window is closed by the job's end
      bool progressClosed = !Application.OpenForms.OfType<FormProgress>().Any(f => f.Visible);
      Pump(() => main.IsDisposed || !main.Visible, 5000);

      Assert.True(progressClosed);
      Assert.True(main.IsDisposed || !main.Visible);
      Assert.Contains("shutdown requested", File.ReadAllText(log));
      Assert.Single(Directory.GetFiles(dir, "*clip.mp4"));
    }

    [Fact]
    public void CommandLineFiles_ConvertAtOnceAndTheWindowCloses()
    {
      string[] files = MakeMedia("clip.avi", "tone.wav");
      string exe = typeof(FreeVideoToApp.Main).Assembly.Location;
      ProcessStartInfo info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                                                   "\"" + exe + "\" \"" + files[0] + "\" \"" + files[1] + "\"");
      info.UseShellExecute = false;
      info.EnvironmentVariables["HOME"] = dir;     // its own settings and default output folder
      using (Process p = Process.Start(info))
      {
        bool exited = p.WaitForExit(90000);
        if (!exited)
          p.Kill();
        Assert.True(exited);
        Assert.Equal(0, p.ExitCode);
      }
      Assert.Equal("video|640|360;audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(Output("clip.mp4")));
      Assert.Equal("audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(Output("tone.mp4")));
    }

    [Fact]
    public void NameMaskAndTags_ShapeTheOutputNameAndItsTags()
    {
      FreeVideoToApp.Main main = Start(MakeMedia("clip.avi"));
      WhenShown<NameFormatForm>(f =>
      {
        f.Controls.OfType<TextBox>().Single().Text = "<name> (converted)";
        ButtonOf(f, "OK").PerformClick();
        return true;
      });
      Click(main, "nameFormatButton");
      Get<ListView>(main, "fileListView").Items[0].Selected = true;
      WhenShown<TagsForm>(f =>
      {
        f.Controls.OfType<TextBox>().First(b => b.Name == "Title").Text = "Test card";
        ButtonOf(f, "OK").PerformClick();
        return true;
      });
      Click(main, "tagsButton");

      Convert(main);

      string output = Output("clip (converted).mp4");
      Assert.Contains("Test card", Run("ffprobe", "-v error -show_entries format_tags=title -of csv=p=0 \"" + output + "\""));
      // A new window reads the mask back from the settings.
      main.Close();
      NameFormatForm names = (NameFormatForm)typeof(FreeVideoToApp.Main).GetMethod("GetNameFormatForm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Start(), null);
      Assert.Equal("x (converted)", names.MakeName("x", false));
    }

    [Fact]
    public void PresetEditor_EditsAPresetAndSavesThePresetsFile()
    {
      FreeVideoToApp.Main main = Start();
      WhenShown<PresetEditorForm>(f =>
      {
        f.Controls.OfType<TextBox>().First(b => b.Name == "VideoWidth").Text = "320";
        f.Controls.OfType<TextBox>().First(b => b.Name == "VideoHeight").Text = "240";
        ButtonOf(f, "OK").PerformClick();
        return true;
      });
      Click(main, "presetSettingsButton");           // "..." next to the presets

      string saved = File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "config"), "*Presets.xml", SearchOption.AllDirectories).Single());
      Assert.Contains("VideoWidth=\"320\" VideoHeight=\"240\"", saved);
      main.AddFileToList(MakeMedia("clip.avi")[0]);
      Convert(main);
      Assert.Equal("video|320|240;audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(Output("clip.mp4")));
    }

    [Fact]
    public void AudioPreview_PlaysTheSelectedFileAndStopsOnAnotherSelection()
    {
      FreeVideoToApp.Main main = Start(MakeMedia("tone.wav", "clip.avi"));
      ListView list = Get<ListView>(main, "fileListView");
      list.SelectedItems.Clear();
      Click(main, "playMenuItem");          // nothing selected: nothing to play
      list.Items[0].Selected = true;
      Application.DoEvents();
      AudioFilePlayer player = Get<AudioFilePlayer>(main, "audioPlayer");

      Click(main, "playMenuItem");
      Process ffplay = Get<Process>(player, "player");
      Assert.False(ffplay.HasExited);
      Assert.Equal(list.Items[0].Text, player.FileName);

      list.Items[1].Selected = true;
      Application.DoEvents();
      Assert.False(player.IsOpen);
      Assert.Null(Get(player, "player"));
    }

    [Fact]
    public void Options_AreSavedAndReadBackAtTheNextStart()
    {
      FreeVideoToApp.Main main = Start();
      WhenShown<FreeVideoToApp.OptionsForm>(f =>
      {
        Get<CheckBox>(f, "shutdownCheckBox").Checked = true;
        Get<Button>(f, "okButton").PerformClick();
        return true;
      });
      Click(main, "optionsButton");
      main.Close();

      Assert.Equal(1, Registry.CurrentUser.OpenSubKey(RegKey).GetValue(FreeVideoToApp.OptionsForm.ConvertShutdown_PN));
      bool shutdownShown = false;
      WhenShown<FreeVideoToApp.OptionsForm>(f =>
      {
        shutdownShown = Get<CheckBox>(f, "shutdownCheckBox").Checked;
        Get<Button>(f, "okButton").PerformClick();
        return true;
      });
      Click(Start(), "optionsButton");
      Assert.True(shutdownShown);
    }
  }
}

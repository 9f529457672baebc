using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Tests
{
  /// <summary>What the tests of the video converter's window (009 FreeVideoToApp.Main) share: a folder of their own,
  /// the program's settings emptied before and after, and the window started as the launcher does.</summary>
  public abstract class ConverterWindowTests : IDisposable
  {
    protected const string RegKey = @"Software\AlnoZa\FreeVideoToApp";
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "conv-" + Guid.NewGuid().ToString("N"));
    private readonly string savedConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    private readonly List<Form> forms = new List<Form>();

    protected ConverterWindowTests()
    {
      Directory.CreateDirectory(dir);
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
      ClearKey();
    }

    // Empties the program's key without deleting it: Mono keeps a deleted key marked for deletion
    // in its cache, and a window that opens it again could not write to it.
    private static void ClearKey()
    {
      RegistryKey key = Registry.CurrentUser.CreateSubKey(RegKey);
      foreach (string name in key.GetValueNames())
        key.DeleteValue(name);
      foreach (string sub in key.GetSubKeyNames())
        key.DeleteSubKeyTree(sub);
    }

    public virtual void Dispose()
    {
      foreach (Form form in forms)
        if (!form.IsDisposed)
          form.Dispose();
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfig);
      ClearKey();
      Directory.Delete(dir, true);
    }

    protected static object Get(object o, string field)
    {
      return o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>Starts the window as the launcher does (without the test runner's command line as files) and shows it.</summary>
    protected FreeVideoToApp.Main Start(params string[] files)
    {
      FreeVideoToApp.Main main = new FreeVideoToApp.Main();
      forms.Add(main);
      typeof(FreeVideoToApp.Main).GetField("pendingRefresh", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, false);
      main.Show();
      Application.DoEvents();
      foreach (string file in files)
        main.AddFileToList(file);
      return main;
    }

    internal static string Run(string exe, string args)
    {
      ProcessStartInfo info = new ProcessStartInfo(exe, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
      using (Process p = Process.Start(info))
      {
        p.ErrorDataReceived += delegate { };
        p.BeginErrorReadLine();
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return text;
      }
    }

    /// <summary>Short videos with sound (testsrc + tone, 1 s) and tones (.wav) made by ffmpeg in the test folder.</summary>
    protected string[] MakeMedia(params string[] names)
    {
      return names.Select(n => n.EndsWith(".wav") ? MakeAudio(Path.Combine(dir, n)) : MakeVideo(Path.Combine(dir, n), 1)).ToArray();
    }

    protected static string MakeVideo(string path, int seconds)
    {
      Run("ffmpeg", "-v error -y -f lavfi -i testsrc=size=320x240:rate=25:duration=" + seconds + " -f lavfi -i sine=duration=" + seconds
                    + " -c:v mpeg4 -c:a mp2 -shortest \"" + path + "\"");
      return path;
    }

    private static string MakeAudio(string path)
    {
      Run("ffmpeg", "-v error -y -f lavfi -i sine=frequency=440:duration=1 \"" + path + "\"");
      return path;
    }

    /// <summary>ffprobe's streams (picture size when there is a picture), then the format name.</summary>
    protected static string Probe(string file)
    {
      return Run("ffprobe", "-v error -show_entries format=format_name:stream=codec_type,width,height -of compact=p=0:nk=1 \"" + file + "\"").Replace("\n", ";");
    }

    /// <summary>The lines that a progress window shows.</summary>
    internal static string[] ProgressLines(AlnoZa.DialogForms.FormProgress progress)
    {
      ListView lines = (ListView)typeof(AlnoZa.DialogForms.FormProgress).GetField("lines", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(progress);
      return lines.Items.Cast<ListViewItem>().Select(item => item.Text.Trim()).ToArray();
    }

    protected static void Click(object owner, string control)
    {
      object c = Get(owner, control);
      if (c is ToolStripItem)
        ((ToolStripItem)c).PerformClick();
      else
        ((Button)c).PerformClick();
      Application.DoEvents();
    }
  }
}

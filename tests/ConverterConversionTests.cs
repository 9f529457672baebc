using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Utils;
using Xunit;

namespace Tests
{
  /// <summary>The converter's engine (AlnoZa.AVConverter) without the window: ffmpeg conversions, errors per item, cancel.</summary>
  public class ConverterConversionTests : IDisposable
  {
    private readonly string dir = Path.Combine(Path.GetTempPath(), "convtest-" + Guid.NewGuid().ToString("N"));

    public ConverterConversionTests()
    {
      Directory.CreateDirectory(dir);
    }

    public void Dispose()
    {
      Directory.Delete(dir, true);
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

    /// <summary>A short video with sound (testsrc + tone) made by ffmpeg.</summary>
    internal static string MakeVideo(string path, int seconds)
    {
      Run("ffmpeg", "-v error -y -f lavfi -i testsrc=size=320x240:rate=25:duration=" + seconds + " -f lavfi -i sine=duration=" + seconds
                    + " -c:v mpeg4 -c:a mp2 -shortest \"" + path + "\"");
      return path;
    }

    internal static string MakeAudio(string path)
    {
      Run("ffmpeg", "-v error -y -f lavfi -i sine=frequency=440:duration=1 \"" + path + "\"");
      return path;
    }

    /// <summary>ffprobe's streams (picture size when there is a picture), then the format name.</summary>
    internal static string Probe(string file)
    {
      return Run("ffprobe", "-v error -show_entries format=format_name:stream=codec_type,width,height -of compact=p=0:nk=1 \"" + file + "\"").Replace("\n", ";");
    }

    internal static Preset MakePreset(string extension, string options, int width, int height)
    {
      Preset preset = new Preset();
      preset.Name = extension;
      preset.Extension = extension;
      preset.Options = options;
      preset.VideoWidth = width;
      preset.VideoHeight = height;
      return preset;
    }

    /// <summary>Probes the file as the converter's window does and makes its list item, output in the test folder.</summary>
    private ConversionItem Item(IAVConverter conv, string file, string extension)
    {
      ConversionInfo info = new ConversionInfo();
      TrackSet tracks = new TrackSet();
      if (File.Exists(file) && new FileInfo(file).Length > 100)
      {
        conv.Open(file);
        info.SelectedVideoTrackId = conv.FirstVideoTrackIndex;
        info.Duration = conv.Duration;
        tracks = (TrackSet)conv.GetAudioTracks();
        conv.Close();
      }
      ConversionItem item = new ConversionItem(file, Path.GetFileNameWithoutExtension(file), info, tracks);
      item.OutFileName = Path.Combine(dir, "out-" + Path.GetFileNameWithoutExtension(file) + extension);
      return item;
    }

    /// <summary>Runs a job to its end; returns the completion args and the events seen.</summary>
    private RunWorkerCompletedEventArgs Convert(IAVConverter conv, IList<ConversionItem> items, Preset preset, List<string> events, Action<ProgressState> onProgress = null)
    {
      RunWorkerCompletedEventArgs result = null;
      ManualResetEvent done = new ManualResetEvent(false);
      conv.ProceedToNextItem += (s, e) => { lock (events) events.Add("start " + e.Value); };
      conv.ItemProcessed += (s, e) => { lock (events) events.Add("done " + e.Index + (e.State == null ? "" : " error")); };
      conv.ProgressChanged += (s, e) => { if (onProgress != null) onProgress((ProgressState)e.UserState); };
      conv.Complete += (s, e) => { result = e; done.Set(); };
      conv.SetTempPath(dir);
      conv.Convert(items, preset, false);
      conv.ClientIsReadyToReceiveNotifications(this, EventArgs.Empty);
      Assert.True(done.WaitOne(60000), "the conversion did not complete");
      return result;
    }

    [Fact]
    public void ConvertsVideoAndAudioFilesWithTwoPresetsOfDifferentFormats()
    {
      string video = MakeVideo(Path.Combine(dir, "clip.avi"), 2);
      string audio = MakeAudio(Path.Combine(dir, "tone.wav"));
      AVConverter conv = new AVConverter(new TraceLogWriter());
      conv.Init(null, dir, false);
      conv.Open(video);
      Assert.InRange(conv.Duration, 1.5, 2.5);
      Assert.Equal(0, conv.FirstVideoTrackIndex);
      Assert.Equal(25.0, conv.OriginalFrameRate, 1);
      Assert.Equal(new List<int> { 1 }, ((TrackSet)conv.GetAudioTracks()).Tracks);
      conv.Close();

      Preset mp4 = MakePreset(".mp4", "-f mp4 -c:v libx264 -c:a aac", 160, 120);
      List<ConversionItem> items = new List<ConversionItem> { Item(conv, video, ".mp4"), Item(conv, audio, ".mp4") };
      List<string> events = new List<string>();
      int lastTotal = 0;
      RunWorkerCompletedEventArgs e = Convert(conv, items, mp4, events, s => { if (s.IsTotal) lastTotal = s.Value; });
      Assert.False(e.Cancelled);
      Assert.Equal(new[] { "start 0", "done 0", "start 1", "done 1" }, events.ToArray());
      Assert.Equal(100, lastTotal);
      Assert.Equal(new BasicErrorInfo[] { null, null }, conv.ErrorInfos);
      Assert.Equal("video|160|120;audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(items[0].OutFileName));
      Assert.Equal("audio;mov,mp4,m4a,3gp,3g2,mj2;", Probe(items[1].OutFileName));

      Preset mp3 = MakePreset(".mp3", "-f mp3 -vn -c:a libmp3lame", 0, 0);
      items = new List<ConversionItem> { Item(conv, video, ".mp3"), Item(conv, audio, ".mp3") };
      ((ConversionInfo)items[1].Info).TagTitle = "Tone \"A\"";
      MediaTagsWriter tags = new MediaTagsWriter();
      tags.Init(dir);
      AVConverter tagging = new AVConverter(null);
      tagging.Init(tags, dir, false);
      Assert.False(Convert(tagging, items, mp3, new List<string>()).Cancelled);
      Assert.Equal("audio;mp3;", Probe(items[0].OutFileName));
      Assert.Equal("audio;mp3;", Probe(items[1].OutFileName));
      Assert.Null(tags.Read(items[0].OutFileName).TagTitle);
      Assert.Equal("Tone \"A\"", tags.Read(items[1].OutFileName).TagTitle);
      Assert.Equal(4, Directory.GetFiles(dir, "out-*").Length);
      Assert.Empty(Directory.GetFiles(dir, "~*"));
    }

    [Fact]
    public void AFileThatIsNotMediaFailsAloneWhileTheOtherConverts()
    {
      string text = Path.Combine(dir, "notes.avi");
      File.WriteAllText(text, "this is not a video");
      string video = MakeVideo(Path.Combine(dir, "clip.avi"), 1);
      AVConverter conv = new AVConverter(null);
      Assert.Throws<FileAdditionException>(() => conv.Open(text));
      List<ConversionItem> items = new List<ConversionItem> { Item(conv, text, ".avi"), Item(conv, video, ".avi") };
      List<string> events = new List<string>();
      Assert.False(Convert(conv, items, MakePreset(".avi", "-f avi -c:v mpeg4 -c:a mp2", 0, 0), events).Cancelled);
      Assert.Equal(new[] { "start 0", "done 0 error", "start 1", "done 1" }, events.ToArray());
      MediaConvertionException error = Assert.IsType<MediaConvertionException>(conv.ErrorInfos[0].Exc);
      Assert.Equal((int)VideoDefs.DVSConverterError.CANNOT_OPEN_FILE, error.Code);
      Assert.Null(conv.ErrorInfos[1]);
      Assert.False(File.Exists(items[0].OutFileName));
      Assert.Equal("video|320|240;audio;avi;", Probe(items[1].OutFileName));
    }

    [Fact]
    public void APresetWithoutFileTypeAndAnFfmpegFailureAreErrorsOfTheirItem()
    {
      string video = MakeVideo(Path.Combine(dir, "clip.avi"), 1);
      AVConverter conv = new AVConverter(null);
      List<ConversionItem> items = new List<ConversionItem> { Item(conv, video, ".mp4") };
      Convert(conv, items, MakePreset("", "-f mp4", 0, 0), new List<string>());
      Assert.Equal((int)VideoDefs.DVSConverterError.INVALID_PRESET, ((MediaConvertionException)conv.ErrorInfos[0].Exc).Code);
      conv = new AVConverter(null);
      Convert(conv, items, MakePreset(".mp4", "-f mp4 -c:v no_such_codec", 0, 0), new List<string>());
      Assert.Equal((int)VideoDefs.DVSConverterError.CONVERSION_FAILED, ((MediaConvertionException)conv.ErrorInfos[0].Exc).Code);
      Assert.Empty(Directory.GetFiles(dir, "out-*"));
      Assert.Empty(Directory.GetFiles(dir, "~*"));
    }

    [Fact]
    public void CancelStopsTheJobAndReportsCancelled()
    {
      string video = MakeVideo(Path.Combine(dir, "long.avi"), 40);
      AVConverter conv = new AVConverter(null);
      List<ConversionItem> items = new List<ConversionItem> { Item(conv, video, ".mp4"), Item(conv, video, ".mkv") };
      items[1].OutFileName = Path.Combine(dir, "second.mp4");
      List<string> events = new List<string>();
      int cancels = 0;
      RunWorkerCompletedEventArgs e = Convert(conv, items, MakePreset(".mp4", "-f mp4 -c:v libx264 -preset veryslow -c:a aac", 1280, 960), events,
                                              s => { if (!s.IsTotal && s.Value > 0 && Interlocked.Increment(ref cancels) == 1) conv.Cancel(); });
      Assert.True(e.Cancelled);
      Assert.Equal(new[] { "start 0" }, events.ToArray());
      Assert.Empty(Directory.GetFiles(dir, "*.mp4"));
      Assert.Empty(Directory.GetFiles(dir, "~*"));
    }
  }
}

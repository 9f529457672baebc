using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.AVConverter
{
  /// <summary>The converter: probes files with Debian's ffprobe and converts them with ffmpeg by the preset's
  /// settings, one after the other on a worker thread, reading each item's progress from ffmpeg's output.</summary>
  public class AVConverter : IAVConverter
  {
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private readonly ILogWriter log;
    private readonly ManualResetEvent clientReady = new ManualResetEvent(false);
    private IMediaTagsWriter tagsWriter;
    private bool logCommands;
    private string tempPath;
    private MediaProbe opened;
    private BackgroundWorker worker;
    private volatile bool cancelled;
    private Process ffmpeg;
    private BasicErrorInfo[] errorInfos = new BasicErrorInfo[0];
    private List<string> formats, codecs;

    public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
    public event EventHandler<EventArgs<int>> ProceedToNextItem;
    public event EventHandler<ItemProcessedEventArgs> ItemProcessed;
    public event EventHandler<RunWorkerCompletedEventArgs> Complete;

    public AVConverter(ILogWriter log)
    {
      this.log = log;
    }

    public void Init(IMediaTagsWriter tagsWriter, string appDataPath, bool logCommands)
    {
      this.tagsWriter = tagsWriter;
      this.logCommands = logCommands;
      tempPath = appDataPath;
    }

    /// <summary>Where an item is written until it is complete.</summary>
    public void SetTempPath(string path)
    {
      tempPath = path;
    }

    #region probing
    public void Open(string fileName)
    {
      try
      {
        opened = MediaProbe.Run(fileName);
      }
      catch (MediaConvertionException e)
      {
        throw new FileAdditionException(e.Message, FileAdditionException.ErrorTypeEnum.CannotOpen);
      }
    }

    public void Close()
    {
      opened = null;
    }

    /// <summary>Seconds, -1 when unknown.</summary>
    public double Duration
    {
      get { return Opened.Duration; }
    }

    /// <summary>Stream index of the first picture stream (cover art aside), -1 when there is none.</summary>
    public int FirstVideoTrackIndex
    {
      get { return Opened.VideoIndex; }
    }

    public double OriginalFrameRate
    {
      get { return Opened.FrameRate; }
    }

    /// <summary>A TrackSet of the opened file's audio stream indices.</summary>
    public object GetAudioTracks()
    {
      TrackSet set = new TrackSet();
      set.Tracks.AddRange(Opened.AudioIndices);
      return set;
    }

    private MediaProbe Opened
    {
      get
      {
        if (opened == null)
          throw new InvalidOperationException("No media file is open.");
        return opened;
      }
    }
    #endregion

    /// <summary>The first line of "ffmpeg -version"; empty when ffmpeg cannot be run.</summary>
    public string TranscodeExeVersion
    {
      get
      {
        string text = RunTool("ffmpeg", "-version");
        return text.Split('\n')[0].Trim();
      }
    }

    /// <summary>The output formats (muxers) ffmpeg can write.</summary>
    public List<string> SupportedVideoFormats
    {
      get { return formats ?? (formats = ListTool("-muxers", 'E')); }
    }

    /// <summary>The encoders ffmpeg has.</summary>
    public List<string> SupportedVideoCodecs
    {
      get { return codecs ?? (codecs = ListTool("-encoders", 'V', 'A')); }
    }

    public List<string> VideoExtensions
    {
      get { return new List<string>(VideoDefs.AllVideoFormatsFileDialogFilter.Split('|')[1].Replace("*", "").Split(';')); }
    }

    /// <summary>One entry an item of the last job: null when it converted, else why it failed.</summary>
    public IList<BasicErrorInfo> ErrorInfos
    {
      get { return errorInfos; }
    }

    /// <summary>Starts converting the items on a worker thread; the work begins once the client is ready
    /// (ClientIsReadyToReceiveNotifications). The playlist host program does not exist here, so a playlist request is only logged.</summary>
    public void Convert(IList<ConversionItem> items, Preset preset, bool savePlaylist)
    {
      List<ConversionItem> list = new List<ConversionItem>(items);
      errorInfos = new BasicErrorInfo[list.Count];
      cancelled = false;
      clientReady.Reset();
      if (savePlaylist && log != null)
        log.Error("The playlist host program is not installed; no playlist is saved.");
      worker = new BackgroundWorker();
      worker.DoWork += delegate(object s, DoWorkEventArgs e) { e.Cancel = ConvertAll(list, preset); };
      worker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs e)
      {
        if (Complete != null)
          Complete(this, e);
      };
      worker.RunWorkerAsync();
    }

    public void Cancel()
    {
      cancelled = true;
      clientReady.Set();
      Process p = ffmpeg;
      try
      {
        if (p != null && !p.HasExited)
          p.Kill();
      }
      catch (InvalidOperationException)
      {
      }
    }

    public void ClientIsReadyToReceiveNotifications(object sender, EventArgs e)
    {
      clientReady.Set();
    }

    /// <summary>Converts each item in turn; returns true when cancelled.</summary>
    private bool ConvertAll(List<ConversionItem> items, Preset preset)
    {
      clientReady.WaitOne();
      for (int i = 0; i < items.Count && !cancelled; i++)
      {
        if (ProceedToNextItem != null)
          ProceedToNextItem(this, new EventArgs<int>(i));
        try
        {
          ConvertItem(items[i], preset);
        }
        catch (Exception ex)
        {
          errorInfos[i] = new BasicErrorInfo(ex);
          if (log != null)
            log.Error(items[i].FileName + ": " + ex.Message);
        }
        if (cancelled)
          break;
        if (ItemProcessed != null)
          ItemProcessed(this, new ItemProcessedEventArgs(i, errorInfos[i]));
        Report(true, (i + 1) * 100 / items.Count);
      }
      return cancelled;
    }

    private void Report(bool total, int percent)
    {
      if (ProgressChanged != null)
        ProgressChanged(this, new ProgressChangedEventArgs(percent, new ProgressState(total, percent)));
    }

    private void ConvertItem(ConversionItem item, Preset preset)
    {
      if (preset == null || string.IsNullOrEmpty(preset.Extension))
        throw new MediaConvertionException((int)VideoDefs.DVSConverterError.INVALID_PRESET, "The preset has no output file type.");
      MediaProbe media = MediaProbe.Run(item.FileName);
      ConversionInfo info = item.Info as ConversionInfo;
      string args = BuildArguments(media, info, preset);
      string temp = Path.Combine(string.IsNullOrEmpty(tempPath) ? Path.GetTempPath() : tempPath,
                                 "~" + Guid.NewGuid().ToString("N") + preset.Extension);
      try
      {
        RunFfmpeg("-hide_banner -nostdin -y -i \"" + item.FileName + "\" " + args + " -progress pipe:1 -nostats \"" + temp + "\"", media.Duration);
        if (cancelled)
          return;
        if (tagsWriter != null && info != null && VideoDefs.IsTaggableFormat(item.OutFileName))
          tagsWriter.Write(temp, info);
        if (File.Exists(item.OutFileName))
          File.Delete(item.OutFileName);
        File.Move(temp, item.OutFileName);
      }
      finally
      {
        if (File.Exists(temp))
          File.Delete(temp);
      }
    }

    /// <summary>The ffmpeg options for the preset: the chosen picture and sound streams, sizes and rates, then the
    /// preset's own options (format and codecs; "-vn"/"-an" leave out picture/sound).</summary>
    private static string BuildArguments(MediaProbe media, ConversionInfo info, Preset preset)
    {
      StringBuilder a = new StringBuilder();
      string options = (preset.Options ?? "").Trim();
      string[] tokens = options.Split(' ');
      int video = info != null && info.SelectedVideoTrackId >= 0 ? info.SelectedVideoTrackId : media.VideoIndex;
      int audioChoice = info == null ? 0 : info.SelectedAudioTrackIds.Count == 0 ? -1 : info.SelectedAudioTrackIds[0];
      int audio = audioChoice >= 0 && audioChoice < media.AudioIndices.Count ? media.AudioIndices[audioChoice] : -1;
      bool mapped = false;
      if (Array.IndexOf(tokens, "-vn") < 0 && video >= 0)
      {
        mapped = true;
        a.AppendFormat(Inv, "-map 0:{0} ", video);
        if (options.Contains("libx264") && !options.Contains("-pix_fmt"))
          a.Append("-pix_fmt yuv420p ");
        if (preset.VideoBitrate > 0)
          a.AppendFormat(Inv, "-b:v {0}k ", preset.VideoBitrate);
        if (preset.VideoWidth > 0 && preset.VideoHeight > 0)
          a.AppendFormat(Inv, "-s {0}x{1} ", preset.VideoWidth, preset.VideoHeight);
        if (preset.VideoFrameRate > 0)
          a.AppendFormat(Inv, "-r {0} ", preset.VideoFrameRate);
      }
      if (Array.IndexOf(tokens, "-an") < 0 && audio >= 0)
      {
        mapped = true;
        a.AppendFormat(Inv, "-map 0:{0} ", audio);
        if (preset.AudioBitrate > 0)
          a.AppendFormat(Inv, "-b:a {0}k ", preset.AudioBitrate);
        if (preset.AudioSampleRate > 0)
          a.AppendFormat(Inv, "-ar {0} ", preset.AudioSampleRate);
        if (preset.AudioChannels > 0)
          a.AppendFormat(Inv, "-ac {0} ", preset.AudioChannels);
      }
      if (!mapped)
        throw new MediaConvertionException((int)VideoDefs.DVSConverterError.CONVERSION_FAILED, "The file has no stream that the preset can convert.");
      return a.Append(options).ToString();
    }

    /// <summary>Runs ffmpeg, reporting the item's percent from its -progress output; throws when it fails (not when cancelled).</summary>
    private void RunFfmpeg(string args, double duration)
    {
      if (logCommands && log != null)
        log.Info("ffmpeg " + args);
      Process p = StartTool("ffmpeg", args);
      ffmpeg = p;
      if (cancelled)
        Cancel();
      Report(false, 0);
      int last = 0;
      Queue<string> errors = FollowTool(p, delegate(double seconds)
      {
        if (duration <= 0)
          return;
        int percent = (int)Math.Max(0, Math.Min(99, seconds * 100 / duration));
        if (percent != last)
          Report(false, last = percent);
      });
      p.WaitForExit();
      ffmpeg = null;
      int code = p.ExitCode;
      p.Dispose();
      if (cancelled)
        return;
      if (code != 0)
        lock (errors)
          throw new MediaConvertionException((int)VideoDefs.DVSConverterError.CONVERSION_FAILED, string.Join(Environment.NewLine, errors.ToArray()));
      Report(false, 100);
    }

    internal static Process StartTool(string exe, string args)
    {
      ProcessStartInfo info = new ProcessStartInfo(exe, args);
      info.UseShellExecute = false;
      info.CreateNoWindow = true;
      info.RedirectStandardOutput = true;
      info.RedirectStandardError = true;
      info.StandardOutputEncoding = Encoding.UTF8;
      info.StandardErrorEncoding = Encoding.UTF8;
      return Process.Start(info);
    }

    /// <summary>Reads a started tool's output as it comes: the seconds of each ffmpeg -progress time go to onTime;
    /// returns the tool's last five error lines (lock it to read).</summary>
    internal static Queue<string> FollowTool(Process p, Action<double> onTime)
    {
      Queue<string> errors = new Queue<string>();
      p.OutputDataReceived += delegate(object s, DataReceivedEventArgs e)
      {
        long us;
        if (e.Data != null && e.Data.StartsWith("out_time_us=") && long.TryParse(e.Data.Substring(12), NumberStyles.Integer, Inv, out us))
          onTime(us / 1000000.0);
      };
      p.ErrorDataReceived += delegate(object s, DataReceivedEventArgs e)
      {
        if (e.Data == null)
          return;
        lock (errors)
        {
          errors.Enqueue(e.Data);
          if (errors.Count > 5)
            errors.Dequeue();
        }
      };
      p.BeginOutputReadLine();
      p.BeginErrorReadLine();
      return errors;
    }

    /// <summary>Runs a tool to its end and returns its standard output ("" when it cannot be started).</summary>
    internal static string RunTool(string exe, string args)
    {
      try
      {
        using (Process p = StartTool(exe, args))
        {
          p.ErrorDataReceived += delegate { };
          p.BeginErrorReadLine();
          string text = p.StandardOutput.ReadToEnd();
          p.WaitForExit();
          return p.ExitCode == 0 ? text : "";
        }
      }
      catch (System.ComponentModel.Win32Exception)
      {
        return "";
      }
    }

    /// <summary>The names in an "ffmpeg -muxers/-encoders" listing whose flag column holds one of the flags.</summary>
    private static List<string> ListTool(string option, params char[] flags)
    {
      List<string> names = new List<string>();
      bool body = false;
      foreach (string raw in RunTool("ffmpeg", "-hide_banner " + option).Split('\n'))
      {
        string line = raw.Trim();
        if (line.StartsWith("--") || line.StartsWith("------"))
        {
          body = true;
          continue;
        }
        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (body && parts.Length > 1 && parts[0].IndexOfAny(flags) >= 0)
          names.Add(parts[1]);
      }
      return names;
    }

    /// <summary>What ffprobe tells of a file.</summary>
    private class MediaProbe
    {
      public double Duration = -1;
      public int VideoIndex = -1;
      public double FrameRate;
      public List<int> AudioIndices = new List<int>();

      public static MediaProbe Run(string fileName)
      {
        if (!File.Exists(fileName))
          throw new MediaConvertionException((int)VideoDefs.DVSConverterError.CANNOT_OPEN_FILE, "The file does not exist: " + fileName);
        string text = RunTool("ffprobe", "-v error -show_entries format=duration:stream=index,codec_type,avg_frame_rate:stream_disposition=attached_pic -of compact=p=0 \"" + fileName + "\"");
        MediaProbe probe = new MediaProbe();
        bool any = false;
        foreach (string line in text.Split('\n'))
        {
          Dictionary<string, string> v = new Dictionary<string, string>();
          foreach (string pair in line.Trim().Split('|'))
          {
            int eq = pair.IndexOf('=');
            if (eq > 0)
              v[pair.Substring(0, eq)] = pair.Substring(eq + 1);
          }
          string type, value;
          double d;
          if (v.TryGetValue("duration", out value) && double.TryParse(value, NumberStyles.Float, Inv, out d))
            probe.Duration = d;
          if (!v.TryGetValue("codec_type", out type))
            continue;
          any = true;
          int index = int.Parse(v["index"], Inv);
          if (type == "audio")
            probe.AudioIndices.Add(index);
          else if (type == "video" && probe.VideoIndex < 0 && !(v.TryGetValue("disposition:attached_pic", out value) && value == "1"))
          {
            probe.VideoIndex = index;
            string[] rate = (v.ContainsKey("avg_frame_rate") ? v["avg_frame_rate"] : "0/0").Split('/');
            double num, den;
            if (rate.Length == 2 && double.TryParse(rate[0], NumberStyles.Float, Inv, out num) && double.TryParse(rate[1], NumberStyles.Float, Inv, out den) && den > 0)
              probe.FrameRate = num / den;
          }
        }
        if (!any)
          throw new MediaConvertionException((int)VideoDefs.DVSConverterError.CANNOT_OPEN_FILE, "Not a media file: " + fileName);
        return probe;
      }
    }
  }
}

using System;
using System.Diagnostics;
using System.IO;

namespace AlnoZa.Utils
{
  /// <summary>Plays a media file's sound by handing on to Debian's ffplay (no window); with no audio
  /// device on the machine it plays to SDL's null output.</summary>
  public class AudioFilePlayer
  {
    private Process player;

    public string FileName { get; private set; }

    public bool IsOpen
    {
      get { return FileName != null; }
    }

    public void Open(string fileName)
    {
      Close();
      if (File.Exists(fileName))
        FileName = fileName;
    }

    public void Play(bool loop)
    {
      if (!IsOpen)
        return;
      Stop();
      player = StartFfplay((loop ? "-loop 0 " : "") + "\"" + FileName + "\"");
    }

    public void Close()
    {
      Stop();
      FileName = null;
    }

    private void Stop()
    {
      if (player == null)
        return;
      try
      {
        if (!player.HasExited)
          player.Kill();
      }
      catch (InvalidOperationException)
      {
      }
      player.Dispose();
      player = null;
    }

    /// <summary>Starts ffplay without a window on the given input arguments.</summary>
    internal static Process StartFfplay(string input)
    {
      ProcessStartInfo info = new ProcessStartInfo("ffplay", "-nodisp -autoexit -loglevel error " + input);
      info.UseShellExecute = false;
      info.CreateNoWindow = true;
      info.RedirectStandardError = true;
      if (!HasAudioDevice())
        info.EnvironmentVariables["SDL_AUDIODRIVER"] = "dummy";
      Process p = Process.Start(info);
      p.ErrorDataReceived += delegate { };
      p.BeginErrorReadLine();
      return p;
    }

    private static bool HasAudioDevice()
    {
      string runtime = Environment.GetEnvironmentVariable("XDG_RUNTIME_DIR") ?? "";
      return Directory.Exists("/dev/snd") || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PULSE_SERVER"))
             || File.Exists(Path.Combine(runtime, "pulse/native")) || File.Exists(Path.Combine(runtime, "pipewire-0"));
    }
  }
}

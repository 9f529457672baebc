// Stand-in for the operating system's power-off call (the PC shutdown after a conversion).
// It records each request as a line in a log file ($MEDIASUITE_SHUTDOWN_LOG, else
// ~/.local/share/MediaSuite/shutdown-requests.log) and on the console; it never powers the machine off.
using System;
using System.IO;

namespace PowerOffStandIn
{
  public static class PowerOff
  {
    public static string LogFile
    {
      get
      {
        string file = Environment.GetEnvironmentVariable("MEDIASUITE_SHUTDOWN_LOG");
        return string.IsNullOrEmpty(file)
          ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MediaSuite", "shutdown-requests.log")
          : file;
      }
    }

    public static void Request(bool reboot, bool force)
    {
      string line = string.Format("{0:u} {1} requested (force={2})", DateTime.UtcNow, reboot ? "reboot" : "shutdown", force);
      Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(LogFile)));
      File.AppendAllText(LogFile, line + Environment.NewLine);
      Console.WriteLine("Power-off stand-in: " + line);
    }
  }
}

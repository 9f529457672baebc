using System;
using System.IO;
using System.Windows.Forms;
using AlnoZa.Resources;
using AlnoZa.VideoFileToIPOD;

namespace AlnoZa.VideoUtils
{
  /// <summary>Video helpers over the converter engine (ffmpeg/ffprobe) and the DVD tools (dvdauthor, spumux).</summary>
  public static class VideoFunctions
  {
    /// <summary>True when the programs that convert video and author DVDs are installed (found on PATH).</summary>
    public static bool CheckForAVConverter()
    {
      foreach (string program in new[] { "ffmpeg", "ffprobe", "dvdauthor", "spumux" })
      {
        if (!IsOnPath(program))
          return false;
      }
      return true;
    }

    /// <summary>Opens a video in the converter; false (and a message when asked) when it cannot be read.</summary>
    public static bool OpenFileWithConverter(string fileName, CVideoConverterClass converter, bool showMessage)
    {
      try
      {
        converter.Open(fileName);
        return true;
      }
      catch (Exception)
      {
        if (showMessage)
          MessageBox.Show(CommonData.UnsupportedFileFormat + "\n" + fileName, CommonData.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }
    }

    private static bool IsOnPath(string program)
    {
      foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
      {
        if (folder.Length != 0 && File.Exists(Path.Combine(folder, program)))
          return true;
      }
      return false;
    }
  }
}

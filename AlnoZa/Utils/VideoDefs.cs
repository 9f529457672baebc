using System;
using System.IO;

namespace AlnoZa.Utils
{
  /// <summary>The media formats the converter knows by file extension.</summary>
  public static class VideoDefs
  {
    public enum DVSConverterError { OK, INVALID_PRESET, CANNOT_OPEN_FILE, CONVERSION_FAILED, CANCELLED }

    private static readonly string[] VideoExtensions =
      { ".avi", ".mp4", ".m4v", ".mov", ".mkv", ".webm", ".flv", ".wmv", ".mpg", ".mpeg", ".vob", ".3gp", ".ts", ".ogv" };
    private static readonly string[] TaggableExtensions = { ".mp3", ".m4a", ".mp4", ".ogg", ".flac", ".wma" };

    private static readonly string[] AudioExtensions = { ".mp3", ".wav", ".ogg", ".m4a", ".aac", ".flac", ".wma" };

    /// <summary>Video and audio files, then all files.</summary>
    public static string MediaFilesFileDialogFilter
    {
      get { return "Media files|*" + string.Join(";*", VideoExtensions) + ";*" + string.Join(";*", AudioExtensions) + "|All files|*.*"; }
    }

    public static string AllVideoFormatsFileDialogFilter
    {
      get { return "Video files|*" + string.Join(";*", VideoExtensions) + "|All files|*.*"; }
    }

    public static bool IsVideoFormat(string fileName)
    {
      return Array.IndexOf(VideoExtensions, Path.GetExtension(fileName ?? "").ToLowerInvariant()) >= 0;
    }

    public static bool IsTaggableFormat(string fileName)
    {
      return Array.IndexOf(TaggableExtensions, Path.GetExtension(fileName ?? "").ToLowerInvariant()) >= 0;
    }
  }
}

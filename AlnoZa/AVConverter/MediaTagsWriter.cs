using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.AVConverter
{
  /// <summary>Reads tags with ffprobe and writes them with ffmpeg's -metadata options (streams copied, not re-encoded).</summary>
  public class MediaTagsWriter : IMediaTagsWriter, IMediaTagsReader
  {
    private static readonly string[] Keys = { "title", "artist", "album", "date", "track", "genre", "comment" };
    private ILogWriter log;

    public void Init(string appDataPath)
    {
      Initialized = AVConverter.RunTool("ffmpeg", "-version").Length > 0;
    }

    public bool Initialized { get; private set; }

    public void SetLogger(ILogWriter log)
    {
      this.log = log;
    }

    public BasicInfo Read(string fileName)
    {
      Dictionary<string, string> tags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      string text = AVConverter.RunTool("ffprobe", "-v error -show_entries format_tags -of default=nw=1 \"" + fileName + "\"");
      foreach (string line in text.Split('\n'))
      {
        int eq = line.IndexOf('=');
        if (line.StartsWith("TAG:") && eq > 4)
          tags[line.Substring(4, eq - 4)] = line.Substring(eq + 1).TrimEnd('\r');
      }
      if (tags.Count == 0)
        return null;
      string[] v = Array.ConvertAll(Keys, k => tags.ContainsKey(k) ? tags[k] : null);
      BasicInfo info = new BasicInfo();
      info.TagTitle = v[0];
      info.TagArtist = v[1];
      info.TagAlbum = v[2];
      info.TagYear = v[3];
      info.TagTrack = v[4];
      info.TagGenreName = v[5];
      info.TagComment = v[6];
      return info;
    }

    /// <summary>Rewrites the file with the tags that are set; the file is left as it was when ffmpeg fails.</summary>
    public void Write(string fileName, BasicInfo tags)
    {
      string[] values = { tags.TagTitle, tags.TagArtist, tags.TagAlbum, tags.TagYear, tags.TagTrack, tags.TagGenreName, tags.TagComment };
      StringBuilder args = new StringBuilder();
      for (int i = 0; i < Keys.Length; i++)
        if (!string.IsNullOrEmpty(values[i]))
          args.AppendFormat(" -metadata {0}=\"{1}\"", Keys[i], values[i].Replace("\\", "\\\\").Replace("\"", "\\\""));
      if (args.Length == 0)
        return;
      string temp = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)), "~tags" + Guid.NewGuid().ToString("N") + Path.GetExtension(fileName));
      AVConverter.RunTool("ffmpeg", "-hide_banner -nostdin -y -i \"" + fileName + "\" -map 0 -c copy" + args + " \"" + temp + "\"");
      if (File.Exists(temp) && new FileInfo(temp).Length > 0)
      {
        File.Delete(fileName);
        File.Move(temp, fileName);
      }
      else if (log != null)
        log.Error("The tags could not be written to " + fileName);
      if (File.Exists(temp))
        File.Delete(temp);
    }
  }
}

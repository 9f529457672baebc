using System.Collections.Generic;

namespace AlnoZa.Utils
{
  /// <summary>A link in the list: a video, or a playlist with its videos.</summary>
  public class DownloadingInfo
  {
    public string URL;
    public string Title;
    public string TagTitle;
    public string TagAlbum;
    public string ParentPlaylistTitle;
    public bool IsPlaylist;
    public bool IsChecked = true;
    public bool IsVideoFromPlaylist;
    public double Duration;
    public int VideosCount;
    public int DownloadingIndex = -1;
    public List<DownloadingInfo> childs = new List<DownloadingInfo>();
    private readonly Dictionary<int, string> downloadedFiles = new Dictionary<int, string>();

    /// <summary>Remembers the file downloaded for a quality, so a second run can use it again.</summary>
    public void addDownloadedFileInfo(string fileName, int quality)
    {
      downloadedFiles[quality] = fileName;
    }

    public string getDownloadedFileName(int quality)
    {
      string fileName;
      return downloadedFiles.TryGetValue(quality, out fileName) ? fileName : null;
    }

    public void clearDownloadedFilesInformation()
    {
      downloadedFiles.Clear();
      foreach (DownloadingInfo child in childs)
        child.clearDownloadedFilesInformation();
    }
  }
}

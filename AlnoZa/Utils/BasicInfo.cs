using System.Drawing;

namespace AlnoZa.Utils
{
  /// <summary>The tags of a media file.</summary>
  public class BasicInfo
  {
    public string TagAlbum;
    public string TagArtist;
    public string TagComment;
    public string TagGenreName;
    public string TagTitle;
    public string TagTrack;
    public string TagYear;
    public Image TagArtWork;
  }
}

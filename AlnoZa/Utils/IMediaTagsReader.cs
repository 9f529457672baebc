namespace AlnoZa.Utils
{
  /// <summary>Reads the tags of a media file (null when it has none that can be read).</summary>
  public interface IMediaTagsReader
  {
    BasicInfo Read(string fileName);
  }
}

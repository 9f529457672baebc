namespace AlnoZa.Utils
{
  /// <summary>Audio formats and their file extensions.</summary>
  public static class AudioFormat
  {
    public enum ID { MP3, WAV, OGG, AAC, WMA }

    public static string GetFormatExt(ID id)
    {
      return "." + id.ToString().ToLowerInvariant();
    }
  }
}

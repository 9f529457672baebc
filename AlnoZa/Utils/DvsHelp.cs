namespace AlnoZa.Utils
{
  /// <summary>Texts of the audio preview command.</summary>
  public static class DvsHelp
  {
    public static string Play_Audio => "Play";
    public static string Close_Audio => "Stop";
  }
}

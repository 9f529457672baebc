namespace AlnoZa.Utils
{
  /// <summary>A listed file and what it is converted to.</summary>
  public class ConversionItem
  {
    public ConversionItem(string fileName, string name, ConversionInfo info, TrackSet trackSet)
    {
      FileName = fileName;
      Name = name;
      Info = info;
      TrackSet = trackSet;
    }

    public string FileName;
    public string Name;
    public string OutFileName;
    public object Info;
    public object TrackSet;
  }
}

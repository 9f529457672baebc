namespace AlnoZa.Utils.WebRelatedTypes
{
  /// <summary>An upload under way.</summary>
  public class UploadTask
  {
    /// <summary>Percent done.</summary>
    public int Progress { get; set; }
  }
}

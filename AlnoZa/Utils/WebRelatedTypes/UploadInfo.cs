namespace AlnoZa.Utils.WebRelatedTypes
{
  /// <summary>One file queued for upload (the uploader's list holds these).</summary>
  public class UploadInfo
  {
  }
}

namespace AlnoZa.Utils.WebRelatedTypes
{
  /// <summary>The outcome of one upload (the uploader's result list holds these).</summary>
  public class UploadResultInfo
  {
  }
}

namespace AlnoZa.Utils.WebRelatedTypes
{
  /// <summary>How an upload ended.</summary>
  public enum UploadResult
  {
    Success,
    InvalidLogin,
    OutOfMemory,
    ExceedsLimits,
    NetworkError,
    WebError,
    Cancelled,
    UnknownMediaType,
    RetryNumberExceeded
  }
}

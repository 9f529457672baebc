namespace AlnoZa.AppFxApi
{
  /// <summary>The colours a progress window gives its lines.</summary>
  public enum ProgressColorKind
  {
    Current,
    Success,
    Error
  }
}

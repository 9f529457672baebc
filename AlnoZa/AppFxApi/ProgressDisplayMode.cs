namespace AlnoZa.AppFxApi
{
  /// <summary>What a progress window shows: one bar, the item and total bars, or the finished state.</summary>
  public enum ProgressDisplayMode
  {
    ProgressSimple,
    ProgressDetailed,
    Completed
  }
}

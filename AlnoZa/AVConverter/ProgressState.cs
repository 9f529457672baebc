namespace AlnoZa.AVConverter
{
  /// <summary>A progress report of the converter: the current item's percent, or the whole job's.</summary>
  public class ProgressState
  {
    public ProgressState(bool isTotal, int value)
    {
      IsTotal = isTotal;
      Value = value;
    }

    public bool IsTotal { get; private set; }
    public int Value { get; private set; }
  }
}

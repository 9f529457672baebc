using System;

namespace AlnoZa.AppFxApi
{
  /// <summary>An item of a job is done: its index and, when it failed, its error info.</summary>
  public class ItemProcessedEventArgs : EventArgs
  {
    public ItemProcessedEventArgs(int index, object state)
    {
      Index = index;
      State = state;
    }

    public int Index { get; private set; }
    public object State { get; private set; }
  }
}

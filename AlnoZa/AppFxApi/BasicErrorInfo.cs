using System;

namespace AlnoZa.AppFxApi
{
  /// <summary>Why an item of a job failed.</summary>
  public class BasicErrorInfo
  {
    public BasicErrorInfo(Exception exc)
    {
      Exc = exc;
    }

    public Exception Exc { get; private set; }
  }
}

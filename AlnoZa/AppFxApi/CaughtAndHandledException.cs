using System;

namespace AlnoZa.AppFxApi
{
  /// <summary>A start failure that was already reported to the user.</summary>
  public class CaughtAndHandledException : Exception
  {
    public CaughtAndHandledException(string message) : base(message)
    {
    }
  }
}

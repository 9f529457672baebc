using System;

namespace AlnoZa.AppFxApi
{
  /// <summary>The main window could not be set up.</summary>
  public class InitException : Exception
  {
    public InitException(string message) : base(message)
    {
    }
  }
}

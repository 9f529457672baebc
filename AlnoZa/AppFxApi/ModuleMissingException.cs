using System;

namespace AlnoZa.AppFxApi
{
  /// <summary>A program or module the program needs is not installed.</summary>
  public class ModuleMissingException : Exception
  {
    public ModuleMissingException(string message) : base(message)
    {
    }
  }
}

using System;

namespace AlnoZa.AppFxApi
{
  /// <summary>A file could not be added to a program's list.</summary>
  public class FileAdditionException : Exception
  {
    public enum ErrorTypeEnum { AlreadyExist, CannotOpen }

    public FileAdditionException(string message, ErrorTypeEnum errorType) : base(message)
    {
      ErrorType = errorType;
    }

    public ErrorTypeEnum ErrorType { get; private set; }
  }
}

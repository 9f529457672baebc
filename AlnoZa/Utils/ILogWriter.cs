namespace AlnoZa.Utils
{
  /// <summary>Where the programs write their log lines.</summary>
  public interface ILogWriter
  {
    void Error(string message);
    void Info(string message);
    void Debug(string message);
    void Trace(string message);
    bool IsErrorEnabled { get; }
    bool IsInfoEnabled { get; }
    bool IsDebugEnabled { get; }
    bool IsTraceEnabled { get; }
  }
}

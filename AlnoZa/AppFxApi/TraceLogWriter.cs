using AlnoZa.Utils;
using System.Diagnostics;

namespace AlnoZa.AppFxApi
{
  /// <summary>The log of the programs: lines go to System.Diagnostics.Trace.</summary>
  public class TraceLogWriter : ILogWriter
  {
    public void Error(string message)
    {
      Trace.WriteLine("ERROR " + message);
    }

    public void Info(string message)
    {
      Trace.WriteLine("INFO " + message);
    }

    public void Debug(string message)
    {
      Trace.WriteLine("DEBUG " + message);
    }

    void ILogWriter.Trace(string message)
    {
      Trace.WriteLine("TRACE " + message);
    }

    /// <summary>Errors and information are logged; debug and trace lines only when the environment
    /// variable ALNOZA_LOG_LEVEL is "debug" or "trace".</summary>
    public bool IsErrorEnabled => true;
    public bool IsInfoEnabled => true;
    public bool IsDebugEnabled => IsTraceEnabled || LevelIs("debug");
    public bool IsTraceEnabled => LevelIs("trace");

    private static bool LevelIs(string level)
    {
      return string.Equals(System.Environment.GetEnvironmentVariable("ALNOZA_LOG_LEVEL"), level, System.StringComparison.OrdinalIgnoreCase);
    }
  }
}

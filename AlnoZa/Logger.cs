using AlnoZa.Utils;
using AlnoZa.AppFxApi;

namespace AlnoZa
{
  /// <summary>Log helpers: Stuff.Exceptions makes the messages of start failures, writing them to the log.</summary>
  public static class Logger
  {
    public static class Stuff
    {
      public static class Exceptions
      {
        public static string InitProfileMgrIsNotSet(ILogWriter log)
        {
          const string message = "The presets could not be loaded.";
          if (log != null)
            log.Error(message);
          return message;
        }
      }
    }
  }
}

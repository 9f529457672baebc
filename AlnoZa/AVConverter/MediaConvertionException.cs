using System;

namespace AlnoZa.AVConverter
{
  /// <summary>A file could not be read or converted; Code is a VideoDefs.DVSConverterError.</summary>
  public class MediaConvertionException : Exception
  {
    public MediaConvertionException(int code, string message) : base(message)
    {
      Code = code;
    }

    public int Code { get; private set; }
  }
}

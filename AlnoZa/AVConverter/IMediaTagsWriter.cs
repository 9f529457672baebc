using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.AVConverter
{
  /// <summary>Writes the tags of a media file.</summary>
  public interface IMediaTagsWriter
  {
    void Init(string appDataPath);
    bool Initialized { get; }
    void SetLogger(ILogWriter log);
    void Write(string fileName, BasicInfo tags);
  }
}

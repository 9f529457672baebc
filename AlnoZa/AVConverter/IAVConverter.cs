using System;
using System.Collections.Generic;
using System.ComponentModel;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.AVConverter
{
  /// <summary>Probes media files and converts a list of them by a preset on a worker thread.</summary>
  public interface IAVConverter
  {
    /// <summary>Raised on the worker thread: the current item's and the total percent (UserState is a ProgressState).</summary>
    event EventHandler<ProgressChangedEventArgs> ProgressChanged;
    /// <summary>Raised on the worker thread when an item starts (its index).</summary>
    event EventHandler<EventArgs<int>> ProceedToNextItem;
    /// <summary>Raised on the worker thread when an item is done; State is its BasicErrorInfo when it failed.</summary>
    event EventHandler<ItemProcessedEventArgs> ItemProcessed;
    /// <summary>Raised on the thread that called Convert when the job ends, cancelled or not.</summary>
    event EventHandler<RunWorkerCompletedEventArgs> Complete;

    void Init(IMediaTagsWriter tagsWriter, string appDataPath, bool logCommands);
    void SetTempPath(string path);

    void Open(string fileName);
    double Duration { get; }
    int FirstVideoTrackIndex { get; }
    double OriginalFrameRate { get; }
    object GetAudioTracks();
    void Close();

    string TranscodeExeVersion { get; }
    List<string> SupportedVideoFormats { get; }
    List<string> SupportedVideoCodecs { get; }
    List<string> VideoExtensions { get; }

    IList<BasicErrorInfo> ErrorInfos { get; }
    void Convert(IList<ConversionItem> items, Preset preset, bool savePlaylist);
    void Cancel();
    void ClientIsReadyToReceiveNotifications(object sender, EventArgs e);
  }
}

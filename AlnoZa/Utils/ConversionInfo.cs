using System.Collections.Generic;

namespace AlnoZa.Utils
{
  /// <summary>What is known of a listed file and chosen for its conversion: the tracks, duration, frame rate
  /// and the tags.</summary>
  public class ConversionInfo : BasicInfo
  {
    public int SelectedVideoTrackId = -1;
    /// <summary>The audio track to convert (index among the file's audio tracks); empty: no sound.</summary>
    public List<int> SelectedAudioTrackIds = new List<int> { 0 };
    public double Duration = -1;
    public double OriginalFrameRate;
  }
}

using System.Collections.Generic;

namespace AlnoZa.Utils
{
  /// <summary>The audio tracks of a media file: their stream indices.</summary>
  public class TrackSet
  {
    public List<int> Tracks = new List<int>();
  }
}

using System.Windows.Forms;

namespace AlnoZa.Utils
{
  /// <summary>The suite's list view (double-buffered).</summary>
  public class StyleListView : ListView
  {
    public StyleListView()
    {
      DoubleBuffered = true;
    }
  }
}

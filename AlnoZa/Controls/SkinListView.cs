using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Controls
{
  /// <summary>A list view that can show a background picture (a clip of the themed window behind it).</summary>
  public class SkinListView : ListView
  {
    public bool DrawBackgroundImage { get; set; }

    public void SetBackground(Bitmap background)
    {
      BackgroundImage = DrawBackgroundImage ? background : null;
    }

    /// <summary>Redraws the list; with erase, the background too.</summary>
    public void Refresh(bool erase)
    {
      if (erase)
        Refresh();
      else
        Invalidate(false);
    }
  }
}

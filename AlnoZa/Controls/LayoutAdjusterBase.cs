using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Controls
{
  /// <summary>Keeps a window's layout right when its theme, DPI or contents change: subclasses record the
  /// controls' first sizes and places in Init and move them in Adjust.</summary>
  public abstract class LayoutAdjusterBase
  {
    protected Form form;
    protected Dictionary<string, int> initialDimensions = new Dictionary<string, int>();
    protected Dictionary<string, Point> initialLocations = new Dictionary<string, Point>();

    public bool Initialized { get; private set; }

    public virtual void Init(Form form)
    {
      this.form = form;
      Initialized = form != null;
    }

    public abstract void Adjust(bool borderless, bool themeChanged);

    protected virtual void AdjustOnThemeChange(bool useImage)
    {
    }

    protected virtual void AdjustOnDpiChange()
    {
    }

    /// <summary>Redraws the window after its list changed.</summary>
    public void Refresh()
    {
      if (form != null)
        form.Refresh();
    }

    /// <summary>Ends a drag over the window: redraws it without the drop feedback.</summary>
    public void Hide()
    {
      if (form != null)
        form.Invalidate(true);
    }
  }
}

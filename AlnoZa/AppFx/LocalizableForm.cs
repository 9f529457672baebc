using AlnoZa.Utils;
using System.Windows.Forms;
using AlnoZa.AppFxApi;

namespace AlnoZa.AppFx
{
  /// <summary>A window that follows the program's language.</summary>
  public class LocalizableForm : Form, ILocalizable
  {
    public static ILogWriter Log = new TraceLogWriter();

    public delegate void SystemThemeChangedHandler(bool visualStylesEnabled);

    /// <summary>Whether visual styles are in use, and the screen's horizontal DPI.</summary>
    public bool visualStylesEnabled = Application.RenderWithVisualStyles;
    public float dpiX = 96f;

    public virtual void SetCulture(string culture)
    {
    }

    /// <summary>Called around SetCulture by the localization manager, to hide and show what moves.</summary>
    public virtual void BeforeSetCulture()
    {
    }

    public virtual void AfterSetCulture()
    {
    }

    public virtual void OnSystemThemeChanged(bool visualStylesEnabled)
    {
      this.visualStylesEnabled = visualStylesEnabled;
    }

    protected override void OnHandleCreated(System.EventArgs e)
    {
      base.OnHandleCreated(e);
      using (System.Drawing.Graphics g = CreateGraphics())
        dpiX = g.DpiX;
    }
  }
}

using System.Windows.Forms;

namespace AlnoZa.Utils
{
  public static class NativeMethods
  {
    /// <summary>Nonzero when visual styles are in use.</summary>
    public static int IsThemeActive()
    {
      return Application.RenderWithVisualStyles ? 1 : 0;
    }
  }
}

using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Utils
{
  /// <summary>The start-up splash window; the main window closes it when it is shown.</summary>
  public class Splash : Form
  {
    public static Splash ShowSplash(string programCode, Bitmap image)
    {
      Splash splash = new Splash();
      splash.Text = programCode;
      splash.FormBorderStyle = FormBorderStyle.None;
      splash.StartPosition = FormStartPosition.CenterScreen;
      splash.ShowInTaskbar = false;
      splash.BackgroundImage = image;
      splash.ClientSize = image.Size;
      splash.Show();
      Application.DoEvents();
      return splash;
    }
  }
}

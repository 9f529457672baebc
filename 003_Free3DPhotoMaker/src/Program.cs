using System;
using System.Windows.Forms;

namespace Free3DPhotoMaker
{
  internal static class Program
  {
    [STAThread]
    private static void Main()
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new Free3DPhotoMaker.Main());
    }
  }
}

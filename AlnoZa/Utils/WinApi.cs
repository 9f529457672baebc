using System;

namespace AlnoZa.Utils
{
  public static class WinApi
  {
    /// <summary>Stand-in for the Windows clipboard-viewer chain: there is no next viewer to pass the
    /// message on to, so nothing is sent.</summary>
    public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
    {
      return IntPtr.Zero;
    }
  }
}

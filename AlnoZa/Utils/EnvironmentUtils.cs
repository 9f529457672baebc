using Microsoft.Win32;

namespace AlnoZa.Utils
{
  public static class EnvironmentUtils
  {
    /// <summary>Stand-in for a Windows host feature (the browsers' context-menu entry): there is no such
    /// menu here, so it does nothing.</summary>
    public static void AddBrowserContextMenuIntegration(RegistryKey appRegKey, bool add)
    {
    }
  }
}

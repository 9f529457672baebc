using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace AlnoZa.Utils
{
  /// <summary>The suite's programs: their ids, settings keys and names.</summary>
  public static class Programs
  {
    public const string APP_PATHS_REGISTRY_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";

    /// <summary>The help page for video-site links (the real page is not in the first commit: a reserved example address).</summary>
    public static string gs_YouTubeFAQPage = "https://www.example.com/faq/video-links.html";

    public enum ID { Free3DPhotoMaker, FreeYouTubeToDVDConverter, FreeDVDVideoBurner, FreeDVDVideoConverter }

    /// <summary>The makers' web site (the real address is not in the first commit).</summary>
    public static string CompanyRootUrl = "about:blank";

    /// <summary>Names of registry values shared by the programs.</summary>
    public enum RVN { ShowInBrowserContextMenu }

    public static string GetProgramPageUrlSubstring(ID id)
    {
      return GetProgramPageUrlSubstring(id.ToString());
    }

    public static string GetProgramPageUrlSubstring(string programCode)
    {
      return programCode.ToLowerInvariant();
    }

    /// <summary>The program's own settings key, HKCU\Software\AlnoZa\&lt;id&gt; (created when missing).</summary>
    public static RegistryKey GetRegKey(ID id)
    {
      return GetRegKey(id.ToString());
    }

    /// <summary>The settings key of the program whose code (assembly name) is given.</summary>
    public static RegistryKey GetRegKey(string programCode)
    {
      return Registry.CurrentUser.CreateSubKey(@"Software\AlnoZa\" + programCode);
    }

    /// <summary>The program code (assembly name) as words: "Free3DPhotoMaker" gives "Free 3D Photo Maker".</summary>
    public static string GetHumanName(string programCode)
    {
      return Regex.Replace(programCode, @"(?<=[a-z])(?=[A-Z0-9])|(?<=[0-9A-Z])(?=[A-Z][a-z])", " ");
    }
  }
}

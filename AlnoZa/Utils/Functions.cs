using System.Diagnostics;

namespace AlnoZa.Utils
{
  /// <summary>Shared helpers of the programs.</summary>
  public static partial class Functions
  {
    public enum FinishSound
    {
      Success,
      Stopped
    }

    /// <summary>Plays the end-of-job sound (a short tone through ffplay; higher for success).</summary>
    public static void PlayFinishSound(FinishSound sound)
    {
      try
      {
        AudioFilePlayer.StartFfplay("-f lavfi \"sine=frequency=" + (sound == FinishSound.Success ? 880 : 330) + ":duration=0.4\"");
      }
      catch (System.ComponentModel.Win32Exception)
      {
      }
    }

    /// <summary>The path of an installed program from the system's App Paths key ("" when it is not installed).</summary>
    public static string GetAppPath(string programCode)
    {
      using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Programs.APP_PATHS_REGISTRY_KEY + "\\" + programCode + ".exe"))
        return key == null ? "" : key.GetValue("") as string ?? "";
    }

    /// <summary>Asks the system to power off (or restart); handed on to the power-off stand-in in stubs/.</summary>
    public static void Shutdown(bool reboot, bool force)
    {
      PowerOffStandIn.PowerOff.Request(reboot, force);
    }
  }
}

using System.Collections.Generic;

namespace AlnoZa.AppFx
{
  /// <summary>Loads a window theme by id. Only the default theme ships: the system look, with bordered
  /// controls and no theme properties.</summary>
  public class ThemeLoader
  {
    public const string DefaultThemeId = "Default";

    public string Name { get; private set; }
    public bool Loaded { get; private set; }
    public bool IsBorderless { get; private set; }

    public static List<string> GetAvailableThemes()
    {
      return new List<string> { DefaultThemeId };
    }

    public bool Load(string themeId)
    {
      if (!GetAvailableThemes().Contains(themeId))
        return false;
      Name = themeId;
      Loaded = true;
      return true;
    }

    /// <summary>A property of the loaded theme; the default theme defines none.</summary>
    public string GetProperty(string name)
    {
      return null;
    }
  }
}

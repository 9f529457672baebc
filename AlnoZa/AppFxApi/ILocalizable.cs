namespace AlnoZa.AppFxApi
{
  /// <summary>A window or part that redraws its texts for a culture.</summary>
  public interface ILocalizable
  {
    void SetCulture(string culture);
    void OnSystemThemeChanged(bool visualStylesEnabled);
  }
}

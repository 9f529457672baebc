using System.Globalization;

namespace AlnoZa.Utils
{
  public static class LocaleUtils
  {
    /// <summary>The suite's id of a culture: its two-letter language code ("de-DE" gives "de"), or the full
    /// name when asked; empty for English, the default.</summary>
    public static string GetDvsLocaleId(string cultureName, bool fullName)
    {
      if (string.IsNullOrEmpty(cultureName))
        return "";
      string id = fullName ? cultureName : CultureInfo.GetCultureInfo(cultureName).TwoLetterISOLanguageName;
      return id == "en" ? "" : id;
    }
  }
}

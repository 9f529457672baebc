using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using AlnoZa.AppFxApi;
using Microsoft.Win32;

namespace AlnoZa.AppFx
{
  /// <summary>The program's UI culture: stored in its settings key (at first the language of the system's), applied to every registered part.</summary>
  public class LocalizationManager
  {
    private const string CultureValueName = "CurrentCulture";
    private readonly RegistryKey key;
    private readonly List<ILocalizable> items = new List<ILocalizable>();

    public LocalizationManager(RegistryKey key)
    {
      this.key = key;
      string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
      CurrentCulture = key.GetValue(CultureValueName) as string ?? (language == "iv" ? "en" : language);
    }

    public string CurrentCulture { get; private set; }

    public void Add(ILocalizable item)
    {
      items.Add(item);
    }

    public void Remove(ILocalizable item)
    {
      items.Remove(item);
    }

    public string ReadCurrentCulture()
    {
      return key.GetValue(CultureValueName) as string ?? CurrentCulture;
    }

    public void WriteCurrentCulture()
    {
      key.SetValue(CultureValueName, CurrentCulture);
    }

    /// <summary>Makes the culture (null: the current one) the thread's UI culture and tells every part.</summary>
    public void ApplyCultureForAll(string culture)
    {
      if (culture != null)
        CurrentCulture = culture;
      Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(CurrentCulture);
      foreach (ILocalizable item in items.ToArray())
      {
        LocalizableForm form = item as LocalizableForm;
        if (form != null)
          form.BeforeSetCulture();
        item.SetCulture(CurrentCulture);
        if (form != null)
          form.AfterSetCulture();
      }
    }
  }
}

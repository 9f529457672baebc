using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.DialogForms
{
  /// <summary>Base of the programs' options dialogs: the language list, the settings through a
  /// PropsProvider, and the "check for updates" and culture-change events.</summary>
  public class OptionsFormBase : Form, ILocalizable
  {
    protected PropsProvider provider;
    protected Form parent;
    public bool CenterToParentForm;

    public event EventHandler<EventArgs> CheckUpdatesClicked;
    public event VoidStringDelegate CultureChanged;
    public event VoidStringDelegate AppThemeChanged;

    public OptionsFormBase()
    {
    }

    public OptionsFormBase(Form parent)
    {
      this.parent = parent;
    }

    protected virtual ComboBox GetLanguageCombo()
    {
      return null;
    }

    protected virtual ComboBox GetThemeCombo()
    {
      return null;
    }

    protected string GetThemeFromCombo()
    {
      ComboBox combo = GetThemeCombo();
      return combo == null || combo.SelectedItem == null ? null : combo.SelectedItem.ToString();
    }

    /// <summary>The themes the settings name (Defs.PN.AvailableThemes), the current one selected.</summary>
    private void FillThemes()
    {
      ComboBox combo = GetThemeCombo();
      IEnumerable<string> themes = provider[Defs.PN.AvailableThemes.ToString()] as IEnumerable<string>;
      if (combo == null || themes == null)
        return;
      combo.Items.Clear();
      foreach (string theme in themes)
        combo.Items.Add(theme);
      combo.SelectedItem = provider.GetString(Defs.PN.CurrentTheme.ToString());
      if (combo.SelectedIndex < 0 && combo.Items.Count > 0)
        combo.SelectedIndex = 0;
    }

    public virtual void SetControlValues()
    {
    }

    public virtual void RememberControlValues()
    {
    }

    public virtual void SetCulture(string culture)
    {
    }

    public virtual void OnSystemThemeChanged(bool visualStylesEnabled)
    {
      Invalidate(true);
    }

    protected void OnCheckUpdatesClick()
    {
      if (CheckUpdatesClicked != null)
        CheckUpdatesClicked(this, EventArgs.Empty);
    }

    /// <summary>Shows the dialog's texts in the language picked in the combo.</summary>
    protected void languageCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      string culture = GetCultureFromCombo();
      if (culture != null)
        SetCulture(culture);
    }

    protected string GetCultureFromCombo()
    {
      ComboBox combo = GetLanguageCombo();
      ComboBoxItem<string> item = combo == null ? null : combo.SelectedItem as ComboBoxItem<string>;
      return item == null ? null : item.Value;
    }

    /// <summary>Shows the dialog on the settings; on OK keeps the values and reports a new language.</summary>
    public DialogResult ShowModal(PropsProvider provider)
    {
      this.provider = provider;
      string culture = Thread.CurrentThread.CurrentUICulture.Name;
      FillLanguages(culture);
      FillThemes();
      string theme = GetThemeFromCombo();
      SetControlValues();
      DialogResult result = ShowDialog(parent);
      if (result != DialogResult.OK)
        return result;
      RememberControlValues();
      string chosenTheme = GetThemeFromCombo();
      if (chosenTheme != null && chosenTheme != theme && AppThemeChanged != null)
        AppThemeChanged(chosenTheme);
      string chosen = GetCultureFromCombo();
      if (chosen != null && chosen != culture && CultureChanged != null)
        CultureChanged(chosen);
      return result;
    }

    /// <summary>English (the neutral resources) and each culture with a satellite assembly of the program.</summary>
    private void FillLanguages(string current)
    {
      ComboBox combo = GetLanguageCombo();
      if (combo == null)
        return;
      List<CultureInfo> cultures = new List<CultureInfo> { CultureInfo.GetCultureInfo("en") };
      string dir = Path.GetDirectoryName(GetType().Assembly.Location);
      string satellite = GetType().Assembly.GetName().Name + ".resources.dll";
      foreach (string sub in Directory.GetDirectories(dir))
      {
        if (!File.Exists(Path.Combine(sub, satellite)))
          continue;
        try { cultures.Add(CultureInfo.GetCultureInfo(Path.GetFileName(sub))); }
        catch (ArgumentException) { }
      }
      combo.Items.Clear();
      string currentLanguage = current.Length == 0 ? "en" : CultureInfo.GetCultureInfo(current).TwoLetterISOLanguageName;
      foreach (CultureInfo c in cultures)
      {
        combo.Items.Add(new ComboBoxItem<string>(c.NativeName, c.Name));
        if (c.Name == current || (combo.SelectedIndex < 0 && c.Name == currentLanguage))
          combo.SelectedIndex = combo.Items.Count - 1;
      }
      if (combo.SelectedIndex < 0)
        combo.SelectedIndex = 0;
    }
  }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
  /// <summary>The main-window base of every program in the suite (also named BrareniaMain by some parts).</summary>
  public class DvsMain : LocalizableForm
  {
    protected LocalizationManager locMgr;
    protected Splash splash;
    /// <summary>Set when the offer screen is due at closing (its stand-in only records it).</summary>
    protected bool showOfferScreen;

    /// <summary>Names of the program properties: the title, the tags-editing switch, the preset editor (a code object).</summary>
    public static readonly string App_Title_PN = "App.Title";
    public static readonly string App_TagsEditingEnabled_EN = Controller.UI_EN + "TagsEditingEnabled";
    public static readonly string PresetEditor_PN = "PresetEditor";
    /// <summary>The registry value holding the current theme.</summary>
    public static readonly string CurrentTheme_RN = "CurrentTheme";
    protected static readonly string DefaultThemeId = ThemeLoader.DefaultThemeId;

    protected Controller controller;
    protected PropertyManager propman;
    /// <summary>The program's settings key and a reader/writer on it.</summary>
    protected RegistryKey appRegKey;
    protected Regedit registry;
    /// <summary>The default output folder, and the folder of the program's own data (ends with a separator).</summary>
    protected string appPersonalProfileDir;
    protected string appRoamingDir;
    protected string appAsmName;
    protected string versionStr;
    protected ThemeLoader themeLoader = new ThemeLoader();
    protected List<string> availableThemes = ThemeLoader.GetAvailableThemes();
    protected string currentTheme;
    protected event SystemThemeChangedHandler systemThemeChangedEvent;

    public DvsMain()
    {
      locMgr = new LocalizationManager(Programs.GetRegKey(ProgramCode));
      locMgr.Add(this);
      appAsmName = ProgramCode;
      appRegKey = Programs.GetRegKey(ProgramCode);
      registry = new Regedit(appRegKey);
      versionStr = GetType().Assembly.GetName().Version.ToString();
      appRoamingDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProgramCode) + Path.DirectorySeparatorChar;
      appPersonalProfileDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), ProgramCode);
      propman = new PropertyManager();
      propman[Defs.PN.AppPath.ToString()] = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      propman[App_Title_PN] = Programs.GetHumanName(ProgramCode);
      propman[App_TagsEditingEnabled_EN] = "true";
      propman.SetCodeObject(PresetEditor_PN, () => new AlnoZa.PresetEditor.PresetEditorForm());
      controller = new Controller(propman);
    }

    /// <summary>The start of a main window, after its controls are made: the prerequisites, the presets,
    /// then Init. Throws when one fails.</summary>
    protected void StartUp()
    {
      Directory.CreateDirectory(appRoamingDir);
      CheckForPrerequisites();
      if (!LoadPresets())
        throw new InitException("The presets could not be loaded.");
      Init(false);
    }

    protected virtual bool CheckForPrerequisites()
    {
      return true;
    }

    protected virtual bool LoadPresets()
    {
      return true;
    }

    public virtual void Init(bool configurationRequired)
    {
      visualStylesEnabled = NativeMethods.IsThemeActive() != 0;
    }

    /// <summary>The converter's programs, ffmpeg and ffprobe, are on the PATH.</summary>
    protected bool ArePrerequisitesInstalled()
    {
      foreach (string tool in new[] { "ffmpeg", "ffprobe" })
      {
        bool found = false;
        foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
          found |= dir.Length > 0 && File.Exists(Path.Combine(dir, tool));
        if (!found)
          return false;
      }
      return true;
    }

    /// <summary>The presets file's name, in the program's folder and its data folder.</summary>
    protected string GetProfileXmlFileName()
    {
      return "Presets.xml";
    }

    /// <summary>The add-files dialog's filter: the media files the converter reads.</summary>
    protected string GetInputFileFilter()
    {
      return VideoDefs.MediaFilesFileDialogFilter;
    }

    public string GetProductTitle()
    {
      return propman[App_Title_PN];
    }

    /// <summary>Keeps the start-up splash; it closes when the window is shown.</summary>
    public void SetSplash(Splash splash)
    {
      this.splash = splash;
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      if (splash != null)
        splash.Close();
      splash = null;
    }

    public virtual void SetTheme(bool createBackgrounds)
    {
      if (themeLoader.Loaded)
        currentTheme = themeLoader.Name;
    }

    public override void OnSystemThemeChanged(bool visualStylesEnabled)
    {
      base.OnSystemThemeChanged(visualStylesEnabled);
      if (systemThemeChangedEvent != null)
        systemThemeChangedEvent(visualStylesEnabled);
    }

    /// <summary>Opens a web address in the desktop's browser.</summary>
    protected void OpenLink(string url)
    {
      try
      {
        Process.Start("xdg-open", url);
      }
      catch (System.ComponentModel.Win32Exception)
      {
      }
    }

    /// <summary>Closes the window (which saves its state) and starts the program again.</summary>
    public void Restart(bool saveState)
    {
      string exe = GetType().Assembly.Location;
      ProcessStartInfo info = Type.GetType("Mono.Runtime") != null
        ? new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\"")
        : new ProcessStartInfo(exe);
      info.UseShellExecute = false;
      Close();
      Process.Start(info);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      OnFormClosing(this, e);
    }

    /// <summary>The window closes: the theme in use is stored.</summary>
    protected virtual void OnFormClosing(object sender, FormClosingEventArgs e)
    {
      if (currentTheme != null)
        registry.SetValue(CurrentTheme_RN, currentTheme);
    }

    /// <summary>The program's code: the name of the assembly that holds the main window.</summary>
    protected string ProgramCode
    {
      get { return GetType().Assembly.GetName().Name; }
    }

    public override void SetCulture(string culture)
    {
    }

    public string GetAppTitleWithVersion()
    {
      Version v = GetType().Assembly.GetName().Version;
      return Programs.GetHumanName(ProgramCode) + " " + v.Major + "." + v.Minor;
    }

    /// <summary>The request is recorded on the console; UpdateChecker's stand-in server answers it.</summary>
    public void CheckForUpdates(bool silent)
    {
      Console.WriteLine("Update check requested for " + ProgramCode);
      new UpdateChecker(this, 0, null, UpdateChecker.GetLanguageCode(locMgr.CurrentCulture), !silent);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      if (showOfferScreen)
        Console.WriteLine("Offer screen requested for " + ProgramCode);
      base.OnFormClosed(e);
    }
  }
}

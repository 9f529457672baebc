namespace AlnoZa.AppFxApi
{
  public static class Defs
  {
    /// <summary>Names of the settings shared by the programs.</summary>
    public enum PN
    {
      AutoPasteUrl,
      VersionStr,
      CurrentCulture,
      ShutDown,
      CurrentTheme,
      AvailableThemes,
      AppPath,
      RelocatedControls
    }

    /// <summary>The actions a program reports to its extender (IAppExtender.DoAction).</summary>
    public enum ACT
    {
      ModifyForm, ModifyOptionsForm, SetProgressForm, SaveState, AddItem, ItemsChanged, CheckButtonsState,
      OnMainAction, OnCreateConversionItems, OnItemComplete, OnAllItemsComplete, PostConvert,
      OnProcessingCancelled, OnCultureChanged, OnAppThemeChanged, BeforeConfigurationChanged, ConfigurationChanged
    }

    /// <summary>The steps of a program that its trace log names.</summary>
    public static class Function
    {
      public const string InitStart = "Init start";
      public const string InitEnd = "Init end";
      public const string InitPropManagerEnabled = "Extender enabled";
      public const string SetTheme = "Set theme";
      public const string UpdateFilesListViewColumnsWidth = "Update list columns";
      public const string SetProgressForm = "Set progress form";
      public const string FormLoadEnd = "Form load end";
      public const string FormClosing = "Form closing";
    }
  }
}

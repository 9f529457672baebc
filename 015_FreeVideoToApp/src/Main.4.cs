/*
 * Builds the main window's behaviour around preset loading, culture and theme switching, list
 * button states and conversion start-up. Presets come from a per-user copy of an application
 * presets file, which is recreated when it is missing or fails to load. Culture and theme changes
 * refresh the window and then report the change to the extension object through DoAction.
 * Conversion reads the selected preset and the playlist options, gives each queued item an output
 * file name that does not repeat, and hands the items to the converter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.DialogForms;
using AlnoZa.Controls;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

using TextBox = System.Windows.Forms.TextBox;
using RadioButton = System.Windows.Forms.RadioButton;
using Button = System.Windows.Forms.Button;

namespace FreeVideoToApp
{
  public sealed partial class Main : DvsMain
  {
    #region Region Overriden Methods
    /// <summary>
    /// Returns false when the user copy can't be created or still fails to load after one retry;
    /// true means presetCollection holds the user file's contents.
    /// </summary>
    protected override bool LoadPresets()
    {
      presetCollection = new PresetCollection();
      string presetsFile = GetProfileXmlFileName();
      string userPresetsFile = string.Concat(appRoamingDir, StringTables.ResourceKeys.du(1834), presetsFile);
      string appPresetsFile = propman[AlnoZa.AppFxApi.Defs.PN.AppPath.ToString()] + presetsFile;
      // The user copy is seeded from the application folder only when it is missing, so a user's
      // edits are never overwritten here.
      if (!File.Exists(userPresetsFile))
      {
        try
        {
          File.Copy(appPresetsFile, userPresetsFile);
        }
        catch
        {
          if (LocalizableForm.Log.IsErrorEnabled)
          {
            LocalizableForm.Log.Error(string.Concat(new string[] {
              StringTables.ResourceKeys.du(1840),
              appPresetsFile,
              StringTables.ResourceKeys.du(1884),
              userPresetsFile,
              StringTables.ResourceKeys.du(1892) }));
          }
          return false;
        }
      }
      // On a load failure the broken file is renamed aside and LoadPresets runs again, which
      // copies a fresh file from the application folder. LoadWarned limits this to one retry, so a
      // second failure, or a broken application file, returns false instead of recursing without
      // end.
      try
      {
        presetCollection.Load(userPresetsFile);
      }
      catch (Exception)
      {
        if (!LoadWarned)
        {
          LoadWarned = true;
          string brokenFile = Path.GetDirectoryName(userPresetsFile) + StringTables.ResourceKeys.du(1898)
            + Path.GetFileNameWithoutExtension(userPresetsFile) + StringTables.ResourceKeys.du(1904)
            + Path.GetExtension(userPresetsFile);
          // The index keeps an earlier renamed file from blocking File.Move.
          brokenFile = FileUtils.AppendIndexToFileName(brokenFile);
          File.Move(userPresetsFile, brokenFile);
          return LoadPresets();
        }
        return false;
      }
      return true;
    }//bool LoadPresets()

    /// <summary>
    /// A missing module throws, so this method never returns false.
    /// </summary>
    protected override bool CheckForPrerequisites()
    {
      bool available = CheckMediaInfo();
      if (!available)
        throw new ModuleMissingException("FreeVideoToSonyPlayStationConverterMediaInfo.dll");
      return available;
    }

    /// <summary>
    /// Must be paired with AfterSetCulture, which shows the same controls again and resumes the
    /// layout suspended here.
    /// </summary>
    public override void BeforeSetCulture()
    {
      SuspendLayout();
      foreach (Control control in GetRelocatedControls())
        control.Visible = false;
    }

    public override void AfterSetCulture()
    {
      foreach (Control control in GetRelocatedControls())
        control.Visible = true;
      ResumeLayout();
    }

    public override void SetCulture(string culture)
    {
      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(2470) + culture);
      Text = GetAppTitleWithVersion();
      if (BorderAdjuster.Initialized)
        BorderAdjuster.SingleCategory = presetCollection.Categories.Count == 1
          && presetCollection.Categories[0] == StringTables.ResourceKeys.du(2508);
      EnsureProgressForm().SetCaptionBase(Application.ProductName, true);
      // The handler is detached while categories are refilled, so OnCategoryChanged does not run
      // for each change made during the refill.
      categoryCombo.SelectedIndexChanged -= new EventHandler(OnCategoryChanged);
      LoadCategories();
      categoryCombo.SelectedIndexChanged += new EventHandler(OnCategoryChanged);
      if (BorderAdjuster.Initialized)
        BorderAdjuster.Borderless = themeLoader.IsBorderless;
      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(2514));
      appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
      // Only runs when the list has at least one item.
      if (FileList.Items.Count > 0)
        ClosePlayer(FileList, new EventArgs());
    }

    public override void SetTheme(bool createBackgrounds)
    {
      // Does nothing until a theme has loaded, which is why ApplyTheme loads before calling this.
      if (!themeLoader.Loaded)
        return;
      FileList.BorderStyle = themeLoader.IsBorderless ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
      OutputFolderBox.BorderStyle = themeLoader.IsBorderless ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
      if (BorderAdjuster.Initialized)
        BorderAdjuster.Adjust(themeLoader.IsBorderless, true);
      base.SetTheme(createBackgrounds);
      ApplyThemeBorder(true);
    }
    #endregion

    /// <summary>
    /// Final rules: Remove needs a selection, Move Down needs any item, Move Up needs a selection
    /// in a list of two or more with no selected row at the last index, and CancelButton needs the
    /// same with no selected row at index 0. With 3 items and index 2 selected, Move Up is off and
    /// CancelButton is on.
    /// </summary>
    private void UpdateButtonStates()
    {
      RemoveButton.Enabled = FileList.SelectedIndices.Count > 0;
      // Without a real extension, Edit follows Remove; otherwise the extension sets button states
      // through CheckButtonsState.
      if (appExtender is DummyExtender)
      {
        EditButton.Enabled = RemoveButton.Enabled;
      }
      else
      {
        if (LocalizableForm.Log.IsTraceEnabled)
          LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(1936));
        appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.CheckButtonsState.ToString(), null, null, null);
      }
      MoveDownButton.Enabled = FileList.Items.Count > 0;
      MoveUpButton.Enabled = FileList.Items.Count > 1 && FileList.SelectedItems.Count == 1;
      CancelButton.Enabled = MoveUpButton.Enabled;
      MoveUpButton.Enabled = FileList.SelectedIndices.Count != 0 && FileList.Items.Count > 1;
      foreach (int index in FileList.SelectedIndices)
      {
        if (index == FileList.Items.Count - 1)
          MoveUpButton.Enabled = false;
      }
      CancelButton.Enabled = FileList.SelectedIndices.Count != 0 && FileList.Items.Count > 1;
      foreach (int index in FileList.SelectedIndices)
      {
        if (index == 0)
          CancelButton.Enabled = false;
      }
    }

    private string GetOutputFolder()
    {
      // Falls back to the personal profile folder when there are no properties or no saved folder.
      if (Props == null || string.IsNullOrEmpty(Props.GetString(LastOutputFolder_PN)))
        return appPersonalProfileDir;
      // A suffix is appended unless the output box shows one particular resource text.
      return Props.GetString(LastOutputFolder_PN)
        + (OutputFolderBox.Text == StringTables.ResourceKeys.du(2024) ? "" : StringTables.ResourceKeys.du(2030));
    }

    private void ChangeCulture(string culture)
    {
      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(2036) + culture);
      // The culture is applied to all forms before it is saved, then the extension is told.
      locMgr.ApplyCultureForAll(culture);
      locMgr.WriteCurrentCulture();
      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(2102));
      appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnCultureChanged.ToString(), this, null, null);
    }

    private void ApplyTheme(string themeName)
    {
      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(2188) + themeName);
      themeLoader.Load(themeName);
      SetTheme(true);
      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(2260));
      appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null);
    }

    private void OnCheckUpdatesClick(object sender, EventArgs e)
    {
      CheckForUpdates(false);
    }

    /// <summary>
    /// Cancels through CreateConverter and then reports the cancellation to the extension.
    /// </summary>
    private void CancelProcessing()
    {
      CreateConverter().Cancel();
      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace(StringTables.ResourceKeys.du(2348));
      appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
    }

    private void StartConversion(IList<ConversionItem> items)
    {
      if (LocalizableForm.Log.IsDebugEnabled)
        LocalizableForm.Log.Debug(StringTables.ResourceKeys.du(2600));
      bool isMp3 = GetSelectedPreset().Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP3);
      bool savePlaylist = false;
      // Any exception while reading an option leaves its flag false, so the playlist is skipped.
      try
      {
        savePlaylist = ResolveCachedFlag() && OptionsProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1;
      }
      catch
      {
      }
      bool playlistEnabled = false;
      try
      {
        playlistEnabled = FormattingFunctions.IsTrueValue(propman[iTunesPlaylistEnabled_PN]);
      }
      catch
      {
      }
      // The playlist is saved only when the cached flag is set, the option equals 1, the playlist
      // property is true and the preset extension is MP3 or one other listed extension.
      savePlaylist &= playlistEnabled;
      savePlaylist &= isMp3 || GetSelectedPreset().Extension.ToLower() == StringTables.ResourceKeys.du(2630);
      ProgressDialog = EnsureProgressForm();
      // Both progress bars start at 1 before the converter runs.
      ProgressDialog.SetProgress(1);
      ProgressDialog.SetTotalProgress(1);
      Preset preset = GetSelectedPreset();
      if (LocalizableForm.Log.IsInfoEnabled)
        LocalizableForm.Log.Info(string.Format(StringTables.ResourceKeys.du(2642), preset.Name, preset.Description));
      CreateConverter().Convert(items, preset, savePlaylist);
      if (LocalizableForm.Log.IsDebugEnabled)
        LocalizableForm.Log.Debug(StringTables.ResourceKeys.du(2680));
    }

    private Preset GetSelectedPreset()
    {
      // Returns null when nothing is selected; callers here call members on the result directly.
      if (presetCombo.SelectedItem == null)
        return null;
      return (presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
    }

    /// <summary>
    /// Sets OutFileName on the item it is given and returns that same item. The name comes from the
    /// name-format form applied to the source file name without its extension, made safe, in the
    /// output folder.
    /// </summary>
    private ConversionItem SetOutFileName(ConversionItem item)
    {
      item.OutFileName = Path.Combine(GetOutputFolder(),
        FileUtils.MakeSafeName(EnsureNameFormatForm().MakeName(Path.GetFileNameWithoutExtension(item.FileName), true)));
      return item;
    }

    /// <summary>
    /// The index counts selected rows when selectedOnly is true and all rows otherwise, so it must
    /// match that collection.
    /// </summary>
    private ConversionItem PrepareItemOutput(int index, string extension, bool selectedOnly, List<string> addedNames)
    {
      ConversionItem item;
      if (selectedOnly)
        item = (ConversionItem)FileList.SelectedItems[index].Tag;
      else
        item = (ConversionItem)FileList.Items[index].Tag;
      SetOutFileName(item);
      // An index is appended when a file with that name already exists on disk.
      if (File.Exists(item.OutFileName))
        item.OutFileName = FileUtils.AppendIndexToFileName(item.OutFileName);
      string name = Path.GetFileNameWithoutExtension(item.OutFileName);
      // addedNames is only read here; a name already used in this batch gets an index appended to
      // its base name.
      if (addedNames.Contains(name))
        item.OutFileName = Path.GetDirectoryName(item.OutFileName) + StringTables.ResourceKeys.du(2710)
          + FileUtils.AppendIndexToFileName(name) + Path.GetExtension(item.OutFileName);
      // The preset extension replaces any other extension, compared without regard to case.
      if (Path.GetExtension(item.OutFileName).ToLower() != extension.ToLower())
        item.OutFileName = Path.ChangeExtension(item.OutFileName, extension);
      return item;
    }
  }
}

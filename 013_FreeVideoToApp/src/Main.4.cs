/*
 * Main-form logic for a video conversion app: prerequisite checks, culture and theme switching,
 * toolbar button states, output folder lookup, preset profile loading and the start and cancel of
 * conversion. A culture change runs BeforeSetCulture, then SetCulture, then AfterSetCulture, so
 * layout stays suspended and the relocated controls stay hidden for the whole change. Most state
 * changes end by passing a named action to appExtender, so the extender sees culture, theme and
 * cancel events. Conversion reads the preset chosen in presetCombo and hands it, with the items
 * and an iTunes flag, to the converter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.DialogForms;
using AlnoZa.AppFxApi;
using AlnoZa.AVConverter;
using AlnoZa.Controls;
using AlnoZa.PresetEditor;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeVideoToApp
{
  public sealed partial class Main : DvsMain
  {
    /// <summary>
    /// A missing module throws ModuleMissingException instead of returning false, so any value that
    /// comes back from this method is true.
    /// </summary>
    protected override bool CheckForPrerequisites()
    {
      bool
          keyCew = CheckRequiredModules();
      if ( ! keyCew )
        throw new ModuleMissingException( AppResources.KeyLookup.ac9NJx2mh( 2444 ) );
      return keyCew;
    }

    #region Culture

    public override void BeforeSetCulture()
    {
      SuspendLayout();
      // Hiding these controls before the culture change is undone in AfterSetCulture, which also
      // resumes the layout suspended here; the two calls must come as a pair.
      foreach ( Control c in GetRelocatedControls() )
        c.Visible = false;
    }

    public override void AfterSetCulture()
    {
      foreach ( Control c in GetRelocatedControls() )
        c.Visible = true;

      ResumeLayout();
    }

    public override void SetCulture(string culture)
    {
      if ( LocalizableForm.Log.IsTraceEnabled )
        LocalizableForm.Log.Trace( "SetCulture: cur culture |" + culture );

      Text = GetAppTitleWithVersion();

      // The single-category flag is true only when the presets hold exactly one category and it
      // equals a fixed looked-up name.
      if ( formAdjuster.Initialized )
        formAdjuster.SingleCategory = presets.Categories.Count == 1 && presets.Categories[0] == AppResources.KeyLookup.ac9NJx2mh( 2508 );

      GetProgressForm().SetCaptionBase( GetCaptionBase(), true );

      // Unhooking CategoryChanged while LoadCategories fills the combo keeps that refill from
      // firing the handler as if the user had picked a category.
      categoryCombo.SelectedIndexChanged -= CategoryChanged;
      LoadCategories();
      categoryCombo.SelectedIndexChanged += CategoryChanged;

      if ( formAdjuster.Initialized )
        formAdjuster.AdjustLayout( themeLoader.IsBorderless );

      if ( LocalizableForm.Log.IsTraceEnabled )
        LocalizableForm.Log.Trace( AppResources.KeyLookup.ac9NJx2mh( 2514 ) );

      appExtender.DoAction( ((object)Defs.ACT.OnCultureChanged).ToString(), this, null, null );

      // The file list is refreshed only when it has rows, so labels already shown pick up the new
      // culture.
      if ( fileListView.Items.Count > 0 )
        OnRefreshTick( fileListView, new EventArgs() );
    }
    #endregion

    public override void SetTheme(bool createBackgrounds)
    {
      // Without a loaded theme nothing changes, including the base theme call.
      if ( ! themeLoader.Loaded )
        return;

      fileListView.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
      outputFolderBox.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;

      if ( formAdjuster.Initialized )
        formAdjuster.Adjust( themeLoader.IsBorderless, true );

      base.SetTheme(createBackgrounds);

      RefreshBorderLayout( true );
    }

    /// <summary>
    /// The path and detail labels stay visible unless the theme defines the looked-up property with
    /// a false value; a missing or empty value leaves them visible.
    /// </summary>
    private void RefreshBorderLayout(bool adjustControls)
    {
      if ( adjustControls )
        formAdjuster.Adjust( themeLoader.IsBorderless, adjustControls );

      string showPathValue = null;
      if ( themeLoader.Loaded )
        showPathValue = themeLoader.GetProperty( AppResources.KeyLookup.ac9NJx2mh( 1780 ) );

      pathLabel.Visible = string.IsNullOrEmpty( showPathValue ) || ! FormattingFunctions.IsFalseValue( showPathValue );
      detailLabel.Visible = pathLabel.Visible;

      if ( adjustControls )
        formAdjuster.UpdateControls();
    }

    private void OnCheckUpdatesClicked
      (
        object sender, 
        EventArgs e 
      ) =>
      CheckForUpdates( false );

    private void CancelProcessing()
    {
      CreateConverter().Cancel();

      if ( LocalizableForm.Log.IsTraceEnabled )
        LocalizableForm.Log.Trace( "Main.ProcessingCancelled: synced |" );

      appExtender.DoAction( ((object)Defs.ACT.OnProcessingCancelled).ToString(), this, null, null );
    }

    /// <summary>
    /// Each button state is worked out from the current list selection, so this runs again whenever
    /// the selection or the item count changes.
    /// </summary>
    private void UpdateButtonStates()
    {
      addButton.Enabled = fileListView.SelectedIndices.Count > 0;

      // With the dummy extender, browseButton2 follows addButton; any other extender sets the
      // button states itself through the CheckButtonsState action.
      if ( appExtender is DummyExtender )
        browseButton2.Enabled = addButton.Enabled;
      else
      {
        if ( LocalizableForm.Log.IsTraceEnabled )
          LocalizableForm.Log.Trace( "Main.SelectedIndexChanged <<" );

        appExtender.DoAction( ((object)Defs.ACT.CheckButtonsState).ToString(), null, null, null );
      }

      browseButton.Enabled = fileListView.Items.Count > 0;

      exitButton.Enabled = fileListView.Items.Count > 1 && fileListView.SelectedItems.Count == 1;
      convertButton2.Enabled = exitButton.Enabled;

      // The final exitButton state needs a selection, more than one item and no selected last row.
      // With 3 items and row 2 selected it is disabled; with row 1 selected it is enabled.
      exitButton.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
      foreach ( int idx in fileListView.SelectedIndices )
      {
        if ( idx == fileListView.Items.Count - 1 )
          exitButton.Enabled = false;
      }

      // convertButton2 uses the same test, except that selecting the first row (index 0) disables
      // it.
      convertButton2.Enabled = fileListView.SelectedIndices.Count != 0 && fileListView.Items.Count > 1;
      foreach ( int idx in fileListView.SelectedIndices )
      {
        if ( idx == 0 )
          convertButton2.Enabled = false;
      }
    }

    private string GetOutputFolder()
    {
      // With no config or no stored folder, the personal profile directory is used. Otherwise the
      // stored folder gets one looked-up suffix, unless it already ends with a second looked-up
      // string.
      if (configProps == null || string.IsNullOrEmpty(configProps.GetString(LastOutputFolder_PN)))
      {
        return appPersonalProfileDir;
      }
      return configProps.GetString(LastOutputFolder_PN) +
             (configProps.GetString(LastOutputFolder_PN).EndsWith(AppResources.KeyLookup.ac9NJx2mh(2024))
                ? ""
                : AppResources.KeyLookup.ac9NJx2mh(2030));
    }

    private void ApplyCulture(string culture)
    {
      if (LocalizableForm.Log.IsTraceEnabled) 
        LocalizableForm.Log.Trace("Main.LanguageBox_SelectedIndexChanged: locMgr.ApplyCultureForAll |" + culture);
      
      locMgr.ApplyCultureForAll( culture );

      locMgr.WriteCurrentCulture();

      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace("Main.LanguageBox_SelectedIndexChanged: write current culture");

      appExtender.DoAction(((object)Defs.ACT.OnCultureChanged).ToString(), this, null, null);
    }

    private void LoadThemeFile(string skinId)
    {
      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace("Main.MainForm.ApplyTheme |" + skinId);

      // loading the right skin.
      themeLoader.Load( skinId );

      SetTheme( true );

      if (LocalizableForm.Log.IsTraceEnabled)
        LocalizableForm.Log.Trace( "Main.MainForm.ApplyTheme >>" );

      appExtender.DoAction(((object)Defs.ACT.OnAppThemeChanged).ToString(), this, themeLoader, null);
    }

    #region Presets

    /// <summary>
    /// On first run the default profile is copied from the application path into the roaming
    /// directory; a failed copy is logged and returns false.
    /// </summary>
    protected override bool LoadPresets()
    {
      presets = new PresetCollection();
      string profileFullPath = GetProfileXmlFileName();
      string profileFileName = string.Concat(appRoamingDir, AppResources.KeyLookup.ac9NJx2mh(1834), profileFullPath);
      string sourceFile = string.Concat(propman[((object)Defs.PN.AppPath).ToString()], profileFullPath);

      if ( ! File.Exists( profileFileName ) )
      {
        try
        {
          File.Copy( sourceFile, profileFileName );
        }
        catch
        {
          if (LocalizableForm.Log.IsErrorEnabled)
          {
            LocalizableForm.Log.Error(
                AppResources.KeyLookup.ac9NJx2mh(1840) + sourceFile +
                AppResources.KeyLookup.ac9NJx2mh(1884) + profileFileName +
                AppResources.KeyLookup.ac9NJx2mh(1892));
          }

          return false;
        }
      }

      try
      {
        presets.Load( profileFileName );
      }
      catch ( Exception )
      {
        // loadErrorLogged allows only one recovery. The first load failure moves the broken
        // profile to an indexed backup name and calls LoadPresets again, which copies a fresh
        // default. A second failure returns false rather than recursing again.
        if ( loadErrorLogged )
          return false;

        loadErrorLogged = true;
        string backupFileName =
            Path.GetDirectoryName( profileFileName ) +
            AppResources.KeyLookup.ac9NJx2mh(1898) +
            Path.GetFileNameWithoutExtension( profileFileName ) +
            AppResources.KeyLookup.ac9NJx2mh(1904) +
            Path.GetExtension( profileFileName );
        backupFileName = FileUtils.AppendIndexToFileName( backupFileName );
        File.Move( profileFileName, backupFileName );
        return LoadPresets();
      }
      return true;
    }

    #endregion

    #region Conversion

    private Preset GetSelectedPreset()
    {
      if( presetCombo.SelectedItem == null )
        return null;
      return ((CustomListItem<CustomListItemRow>)presetCombo.SelectedItem).Object as Preset;
    }

    private void ConvertItems(IList<ConversionItem> items)
    {
      if (LocalizableForm.Log.IsDebugEnabled)
      {
        LocalizableForm.Log.Debug("Converter.Start");
      }

      // iTunes output needs four things at once: media tags available, the global option equal to
      // 1, the per-conversion property true, and an MP3 or "aac" preset extension. For example,
      // with the option at 1 and the property true, an "m4a" preset still gives false.
      bool is_mp3_selected = GetSelectedPreset().Extension.ToLower() == AudioFormat.GetFormatExt( AudioFormat.ID.MP3 );

      bool useiTunes = false;

      // global setting
      try
      {
        useiTunes = CheckMediaTagsAvailable()
                && optionsProps.GetInt( OptionsForm.SaveiTunesPlaylist_PN ) == 1;
      }
      catch
      {
        // If the option cannot be read, useiTunes stays false.
        ; // do nothing 
      }

      // convert specific settings
      bool iTunesEnabled = false;

      try
      {
        iTunesEnabled = FormattingFunctions.IsTrueValue( propman[iTunesPlaylistEnabled_PN] );
      }
      catch
      {
        // If the property cannot be read, iTunesEnabled stays false and so clears useiTunes.
        ; // do nothing 
      }

      useiTunes &= iTunesEnabled;
      useiTunes &= is_mp3_selected || GetSelectedPreset().Extension.ToLower() == "aac";

      // The progress form is fetched and both of its progress values are set to 1 before the
      // converter starts.
      progressDialog = GetProgressForm();
      progressDialog.SetProgress( 1 );
      progressDialog.SetTotalProgress( 1 );

      Preset preset = GetSelectedPreset();

      if( LocalizableForm.Log.IsInfoEnabled )
        LocalizableForm.Log.Info(string.Format(AppResources.KeyLookup.ac9NJx2mh(2642), preset.Name, preset.Description));
      
      CreateConverter().Convert(items, preset, useiTunes);

      if( LocalizableForm.Log.IsDebugEnabled )
        LocalizableForm.Log.Debug( AppResources.KeyLookup.ac9NJx2mh(2680) );
    }

    #endregion
  }
}

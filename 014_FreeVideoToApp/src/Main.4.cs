/*
 * Loads the preset collection from a per-user roaming copy, keeps the list buttons in step with
 * the file list, applies culture and theme changes, and builds and starts conversion jobs.
 * Conversion runs from CollectConversionItems, which calls BuildConversionItem for each list row;
 * that uses AssignOutputFileName and GetOutputFolder to derive an output path, and the resulting
 * list goes to StartConversion. The culture, theme and cancel handlers each notify appExtender
 * through DoAction after applying their own change. LoadPresets and its recursive retry share the
 * recoveryAttempted flag, which limits recovery of an unreadable preset file to a single pass.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>
        /// Returns true once the roaming preset file has loaded, and false if the default file from
        /// the application folder cannot be copied there or if loading still fails after one
        /// recovery attempt.
        /// </summary>
        protected override bool LoadPresets()
        {
            // A fresh collection is created on every call, including the recursive retry, so a
            // failed partial load is discarded.
            presets = new PresetCollection();

            string xmlFileName               = GetProfileXmlFileName();
            string fullPath                  = appRoamingDir + ResourceLookup.s9dtnDfJe( 1834 ) + xmlFileName;
            string defaultName               = propman[ Defs.PN.AppPath.ToString() ] + xmlFileName;

            // The default is copied only when no roaming copy exists, so an existing roaming file
            // is never overwritten here.
            if ( !File.Exists( fullPath ) )
            {
                try
                {
                    File.Copy( defaultName, fullPath );
                }
                catch
                {
                    if ( Log.IsErrorEnabled )
                        Log.Error( ResourceLookup.s9dtnDfJe( 1840 ) + defaultName + ResourceLookup.s9dtnDfJe( 1884 ) + fullPath + ResourceLookup.s9dtnDfJe( 1892 ) );

                    return false;
                }
            }

            try
            {
                presets.Load( fullPath );
            }
            catch ( Exception )
            {
                // Without this flag a file that keeps failing to load would make LoadPresets
                // recurse without end.
                if ( recoveryAttempted )
                    return false;

                recoveryAttempted = true;

                string backupName = Path.GetDirectoryName( fullPath ) + ResourceLookup.s9dtnDfJe( 1898 ) + Path.GetFileNameWithoutExtension( fullPath ) + ResourceLookup.s9dtnDfJe( 1904 ) + Path.GetExtension( fullPath );
                backupName = FileUtils.AppendIndexToFileName( backupName );
                // Moving the unreadable file away means the recursive call below finds no roaming
                // file and copies the default afresh before loading again.
                File.Move( fullPath, backupName );

                return LoadPresets();
            }

            return true;
        }


        /// <summary>
        /// addButton needs a selection, and clearButton needs at least one row. moveDownButton
        /// follows addButton only with a DummyExtender; any other extender sets its own state
        /// through CheckButtonsState.
        /// </summary>
        void UpdateButtonStates()
        {
            this.addButton.Enabled = ( this.fileListView.SelectedIndices.Count > 0 );

            if ( this.appExtender is DummyExtender )
            {
                this.moveDownButton.Enabled = this.addButton.Enabled;
            }
            else
            {
                if ( Log.IsTraceEnabled )
                    Log.Trace( ResourceLookup.s9dtnDfJe( 1936 ) );

                this.appExtender.DoAction( Defs.ACT.CheckButtonsState.ToString(), null, null, null );
            }

            this.clearButton.Enabled = ( this.fileListView.Items.Count > 0 );
            this.mergeButton.Enabled = ( this.fileListView.Items.Count > 1 && this.fileListView.SelectedItems.Count == 1 );
            this.convertButton.Enabled = this.mergeButton.Enabled;

            // These final assignments decide merge and convert. Merge needs a selection in a list
            // of two or more rows and is turned off if the last row is selected. Convert follows
            // the same rule but is turned off if the first row is selected. Example with three
            // rows: selecting row 0 gives merge on and convert off, and selecting row 2 gives
            // merge off and convert on.
            this.mergeButton.Enabled = ( this.fileListView.SelectedIndices.Count != 0 ) && ( this.fileListView.Items.Count > 1 );

            foreach ( int index in this.fileListView.SelectedIndices )
            {
                if ( index == this.fileListView.Items.Count - 1 )
                    this.mergeButton.Enabled = false;
            }

            this.convertButton.Enabled = ( this.fileListView.SelectedIndices.Count != 0 ) && ( this.fileListView.Items.Count > 1 );

            foreach ( int index in this.fileListView.SelectedIndices )
            {
                if ( index == 0 )
                    this.convertButton.Enabled = false;
            }
        }


        /// <summary>
        /// Falls back to appPersonalProfileDir when there are no settings or the stored last output
        /// folder is null or empty. Otherwise it appends one of two resource strings to that
        /// folder, chosen by the current text of lEXtT91Has.
        /// </summary>
        string GetOutputFolder()
        {
            if ( ( this.settings == null ) || String.IsNullOrEmpty( this.settings.GetString( Main.LastOutputFolder_PN ) ) )
                return this.appPersonalProfileDir;

            return this.settings.GetString( Main.LastOutputFolder_PN ) + ( this.lEXtT91Has.Text == ResourceLookup.s9dtnDfJe( 2024 ) ? "" : ResourceLookup.s9dtnDfJe( 2030 ) );
        }


        /// <summary>
        /// The culture is applied to every registered item and then written out, and only after
        /// that is the extender told of the change.
        /// </summary>
        void ApplyCulture( string culture )
        {
            if ( Log.IsTraceEnabled )
                Log.Trace( ResourceLookup.s9dtnDfJe( 2036 ) + culture );

            locMgr.ApplyCultureForAll( culture );
            locMgr.WriteCurrentCulture();

            if ( Log.IsTraceEnabled )
                Log.Trace( ResourceLookup.s9dtnDfJe( 2102 ) );

            this.appExtender.DoAction( Defs.ACT.OnCultureChanged.ToString(), this, null, null );
        }

        /// <summary>
        /// SetTheme(true) does nothing unless themeLoader reports Loaded after this Load call. The
        /// extender receives themeLoader as an argument whether or not the theme was applied.
        /// </summary>
        void ApplyTheme( string newAppThemeSource )
        {
            if ( Log.IsTraceEnabled )
                Log.Trace( ResourceLookup.s9dtnDfJe( 2188 ) + newAppThemeSource );

            themeLoader.Load( newAppThemeSource );
            SetTheme( true );

            if ( Log.IsTraceEnabled )
                Log.Trace( ResourceLookup.s9dtnDfJe( 2260 ) );

            this.appExtender.DoAction( Defs.ACT.OnAppThemeChanged.ToString(), this, themeLoader, null );
        }

        void OnCheckForUpdatesClick( object sender, EventArgs e )
        {
            CheckForUpdates( false );
        }

        /// <summary>
        /// The extender is notified only after the cancel request has been issued.
        /// </summary>
        void CancelProcessing()
        {
            BfpraT7Dn().Cancel();

            if ( Log.IsTraceEnabled )
                Log.Trace( ResourceLookup.s9dtnDfJe( 2348 ) );

            this.appExtender.DoAction( Defs.ACT.OnProcessingCancelled.ToString(), this, null, null );
        }

        /// <summary>
        /// Never returns false: when the check fails, a ModuleMissingException is thrown instead.
        /// </summary>
        protected override bool CheckForPrerequisites()
        {
            bool available = iZvjPEthXB44y6Ki7Cx();

            if ( !available )
                throw new ModuleMissingException( ResourceLookup.s9dtnDfJe( 2444 ) );

            return available;
        }

        /// <summary>
        /// Must be paired with AfterSetCulture, because SuspendLayout here stays in effect until
        /// the matching ResumeLayout call.
        /// </summary>
        public override void BeforeSetCulture()
        {
            this.SuspendLayout();

            foreach ( Control control in GetRelocatedControls() )
                control.Visible = false;
        }

        public override void AfterSetCulture()
        {
            foreach ( Control control in GetRelocatedControls() )
                control.Visible = true;

            this.ResumeLayout();
        }

        /// <summary>
        /// Refreshes the title, progress caption, categories and drag state for the new culture,
        /// then notifies the extender.
        /// </summary>
        public override void SetCulture( string culture )
        {
            if ( Log.IsTraceEnabled )
                Log.Trace( ResourceLookup.s9dtnDfJe( 2470 ) + culture );

            this.Text = GetAppTitleWithVersion();

            if ( this.dragState.Initialized )
                w5WCyotAnpSbQT6dw5h( this.dragState, this.presets.Categories.Count == 1 && this.presets.Categories [0] == ResourceLookup.s9dtnDfJe( 2508 ) );

            GetProgressForm().SetCaptionBase( g01REXtqNucslsMoMej(), true );

            // The handler is detached while the categories reload, so refilling the combo does not
            // fire OnCategoryChanged.
            this.categoryCombo.SelectedIndexChanged -= OnCategoryChanged;
            LoadCategories();
            this.categoryCombo.SelectedIndexChanged += OnCategoryChanged;

            if ( this.dragState.Initialized )
                VFJF9btXU2KLg2DRmIf( this.dragState, themeLoader.IsBorderless );

            if ( Log.IsTraceEnabled )
                Log.Trace( ResourceLookup.s9dtnDfJe( 2514 ) );

            this.appExtender.DoAction( Defs.ACT.OnCultureChanged.ToString(), this, null, null );

            // The refresh tick is run by hand only when the list has rows to update.
            if ( this.fileListView.Items.Count > 0 )
                OnRefreshTimerTick( this.fileListView, new EventArgs() );
        }

        /// <summary>
        /// Nothing changes when no theme is loaded, and that includes the base SetTheme call.
        /// Borderless themes drop the 3D borders on the list and on lEXtT91Has.
        /// </summary>
        public override void SetTheme( bool createBackgrounds )
        {
            if ( !themeLoader.Loaded )
                return;

            this.fileListView.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
            this.lEXtT91Has.BorderStyle = themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;

            if ( this.dragState.Initialized )
                this.dragState.Adjust( themeLoader.IsBorderless, true );

            base.SetTheme( createBackgrounds );

            ApplyTheme( true );
        }

        /// <summary>
        /// Works out whether to write a playlist, resets the progress dialog, and passes the items
        /// and the selected preset to the converter.
        /// </summary>
        void StartConversion( IList<ConversionItem> items )
        {
            if ( Log.IsDebugEnabled )
                Log.Debug( ResourceLookup.s9dtnDfJe( 2600 ) );

            bool extractMp3 = GetSelectedPreset().Extension.ToLower() == AudioFormat.GetFormatExt( AudioFormat.ID.MP3 );

            bool playlistActual = false;

            try
            {
                // Any exception during this lookup leaves playlistActual false, which turns the
                // playlist off.
                playlistActual = ResolveCachedFlag() && this.optionsProps.GetInt( OptionsForm.SaveiTunesPlaylist_PN ) == 1;
            }
            catch
            {
            }

            bool playlistEnable = false;

            try
            {
                playlistEnable = FormattingFunctions.IsTrueValue( this.propman[ Main.iTunesPlaylistEnabled_PN ] );
            }
            catch
            {
            }

            playlistActual &= playlistEnable;
            // A playlist is written only when the cached flag is set, the option equals 1, the
            // enabling property is true, and the preset extension is MP3 or a second
            // resource-defined extension.
            playlistActual &= extractMp3 || GetSelectedPreset().Extension.ToLower() == ResourceLookup.s9dtnDfJe( 2630 );

            progressDialog = GetProgressForm();

            progressDialog.SetProgress( 1 );
            progressDialog.SetTotalProgress( 1 );

            Preset tPreset = GetSelectedPreset();

            if ( Log.IsInfoEnabled )
                Log.Info( string.Format( ResourceLookup.s9dtnDfJe( 2642 ), tPreset.Name, tPreset.Description ) );

            BfpraT7Dn().Convert( items, tPreset, playlistActual );

            if ( Log.IsDebugEnabled )
                Log.Debug( ResourceLookup.s9dtnDfJe( 2680 ) );
        }



        /// <summary>
        /// Returns null when nothing is selected. Otherwise it returns the Preset wrapped in the
        /// selected CustomListItem.
        /// </summary>
        Preset GetSelectedPreset()
        {
            return this.presetCombo.SelectedItem == null ? null : (this.presetCombo.SelectedItem as CustomListItem<CustomListItemRow>).Object as Preset;
        }



        /// <summary>
        /// Changes the item in place and returns the same instance, setting its output name from
        /// the name format applied to the source base name.
        /// </summary>
        ConversionItem AssignOutputFileName( ConversionItem item )
        {
            item.OutFileName = Path.Combine

            (
                this.GetOutputFolder(),
                FileUtils.MakeSafeName
                (
                    this.GetNameFormatForm().MakeName( Path.GetFileNameWithoutExtension( item.FileName ), true )
                )
            );
            return item;
        }



        /// <summary>
        /// Here i indexes SelectedItems or Items, depending on selectedItemsOnly. The name is made
        /// unique against files on disk and then against addedNames, the names already chosen in
        /// this batch. Finally the extension is forced to the preset's extension; the comparison
        /// ignores case, so a name ending in ".MP3" is left as it is when the preset extension is
        /// ".mp3".
        /// </summary>
        ConversionItem BuildConversionItem( int i, string extension, bool selectedItemsOnly, List<string> addedNames )
        {
            ConversionItem item = selectedItemsOnly ?
                ( ConversionItem ) this.fileListView.SelectedItems [i].Tag :
                ( ConversionItem ) this.fileListView.Items [i].Tag;

            AssignOutputFileName( item );

            if (File.Exists( item.OutFileName ) )
                item.OutFileName = FileUtils.AppendIndexToFileName( item.OutFileName );

            string name = Path.GetFileNameWithoutExtension( item.OutFileName );
            if ( addedNames.Contains( name ) )
                item.OutFileName = Path.GetDirectoryName( item.OutFileName ) + ResourceLookup.s9dtnDfJe( 2710 ) + FileUtils.AppendIndexToFileName( name ) + Path.GetExtension( item.OutFileName );

            if ( Path.GetExtension( item.OutFileName ).ToLower() != extension.ToLower() )                item.OutFileName = Path.ChangeExtension( item.OutFileName, extension );

            return item;
        }



        /// <summary>
        /// Assumes items are in selection order and number at least as many as the selected rows,
        /// since items[i] is read for each selected index.
        /// </summary>
        void ReplaceSelectedItems( IList<ConversionItem> items )
        {
            for ( int i = 0; i < this.fileListView.SelectedItems.Count; i++ )
                this.fileListView.SelectedItems [i].Tag = items [i];
        }



        /// <summary>
        /// A preset must be selected, because its extension is read before the loop starts. Each
        /// output base name is recorded right after its item is built, so later rows in the same
        /// batch are checked against it.
        /// </summary>
        IList<ConversionItem> CollectConversionItems( bool selectedItemsOnly )
        {
            List<ConversionItem> items                  = new List<ConversionItem>();
            Preset extractPreset                        = this.GetSelectedPreset();
            List<string> addedNames                     = new List<string>();

            if ( selectedItemsOnly )
            {
                for ( int i = 0; i < this.fileListView.SelectedItems.Count; i++ )
                {
                    items.Add( BuildConversionItem( i, extractPreset.Extension, selectedItemsOnly, addedNames ) );
                    addedNames.Add( Path.GetFileNameWithoutExtension(items[i].OutFileName) );
                }
            }
            else
                for ( int i = 0; i < this.fileListView.Items.Count; i++ )
                {
                    items.Add( BuildConversionItem( i, extractPreset.Extension, selectedItemsOnly, addedNames ) );
                    addedNames.Add( Path.GetFileNameWithoutExtension( items [i].OutFileName ) );
                }

            return items;
        }
    }
}

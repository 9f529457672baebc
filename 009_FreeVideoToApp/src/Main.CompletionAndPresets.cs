/*
 * Handles the end of a background conversion run and fills the category and preset pickers. When
 * the run finishes, the completion handler counts non-null error records, logs and plays a sound,
 * raises the extender's all-items-complete and post-convert actions, then shows a summary or shuts
 * the machine down. The category and preset combos show localized names that are rebuilt from the
 * preset collection. Their selection survives a rebuild, falls back to indexes saved in
 * application properties, and falls back last to the default category or the first preset.
 */
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace FreeVideoToApp
{
   public sealed partial class Main : DvsMain
   {
      /// <summary>
      /// A cancelled run returns early with the offer screen off. Otherwise the error count decides
      /// the sound, the log level and the summary line.
      /// </summary>
      private void OnConversionCompleted( object sender, RunWorkerCompletedEventArgs e )
      {
         Functions.FinishSound fs_LO;
         int tj_N; // total errors

         if( LocalizableForm.Log.IsTraceEnabled )
         {
            LocalizableForm.Log.Trace( StringResources.ImageResources.WYj6UUacr( 1004 ) );
         }
         progressDialog.RemoveLastProcessString();
         this.Text = GetAppTitleWithVersion();

         if( e.Cancelled )
         {
            GetProgressForm().HideAndClear();
            showOfferScreen = false;
            return;
         }

         showOfferScreen = true;
         tj_N = 0;

         // Only non-null entries count as errors, so a list holding nulls can still end as a
         // success.
         foreach( BasicErrorInfo bei in GetAvConverter().ErrorInfos )
         {
            if( null != bei )
               tj_N += 1;
         }

         StringBuilder sb = new StringBuilder();

         if( 0 < tj_N )
         {
            fs_LO = Functions.FinishSound.Stopped;
            sb.AppendFormat( StringResources.ImageResources.WYj6UUacr( 1050 ), tj_N.ToString(), GetErrorLogText() );

            if( LocalizableForm.Log.IsErrorEnabled )
            {
               LocalizableForm.Log.Error( sb.ToString() );
            }
         }
         else
         {
            fs_LO = Functions.FinishSound.Success;
            sb.Append( GetSuccessLogText() );

            if( LocalizableForm.Log.IsInfoEnabled )
            {
               LocalizableForm.Log.Info( sb.ToString() );
            }
         }

         Functions.PlayFinishSound( fs_LO );

         if( LocalizableForm.Log.IsTraceEnabled )
         {
            LocalizableForm.Log.Trace( StringResources.ImageResources.WYj6UUacr( 1142 ) );
         }
         // The selected preset's width and height are passed packed into a Point.
         appExtender.DoAction( AlnoZa.AppFxApi.Defs.ACT.OnAllItemsComplete.ToString(), null,
            new Point( GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight ), null );

         if( LocalizableForm.Log.IsTraceEnabled )
         {
            LocalizableForm.Log.Trace( StringResources.ImageResources.WYj6UUacr( 1232 ) );
         }

         // post convert
         appExtender.DoAction( AlnoZa.AppFxApi.Defs.ACT.PostConvert.ToString(), this, GetOutputFolder(), tj_N );

         // When the shutdown option is 1, the summary lines and the completed display mode below
         // are skipped entirely.
         if( 1 == optionsProps.Get( OptionsForm.ConvertShutdown_PN, 0 ) )
         {
            GetProgressForm().HideAndClear();

            if( LocalizableForm.Log.IsTraceEnabled )
            {
               LocalizableForm.Log.Trace( StringResources.ImageResources.WYj6UUacr( 1308 ) );
            }
            Functions.Shutdown( false, true );
            SetProgress( 50 );
            return;
         }

         // The error count is compared with the number of list items. For example, 1 error out of
         // 3 items gives the some-failed info line, while 3 or more errors out of 3 gives the
         // all-failed error line.
         if( 0 == tj_N )
            GetProgressForm().AddProcessString( new ProcessingString( ProcessingString.StringKind.Success ) );
         else if( tj_N < fileListView.Items.Count )
            GetProgressForm().AddProcessString( GetSomeFailedText(), FormProgress.CommonIcons.Info,
               GetProgressForm().GetColor( ProgressColorKind.Current ) );
         else
         {
            // error
            GetProgressForm().AddProcessString( GetAllFailedText(), FormProgress.CommonIcons.Error,
               GetProgressForm().GetColor( ProgressColorKind.Error ) );
         }

         GetProgressForm().DisplayMode = ProgressDisplayMode.Completed;

         if( hasFiles )
         {
            GetProgressForm().HideAndClear();

            if( LocalizableForm.Log.IsTraceEnabled )
            {
               LocalizableForm.Log.Trace( StringResources.ImageResources.WYj6UUacr( 1366 ) );
            }
            SetProgress( 0 );
         }

         if( LocalizableForm.Log.IsTraceEnabled )
         {
            LocalizableForm.Log.Trace( StringResources.ImageResources.WYj6UUacr( 1418 ) );
         }
      }

      /// <summary>
      /// If called off the UI thread, it re-invokes itself synchronously through Invoke, so the
      /// fields and timer are touched only on the control's thread. It resets the column offset,
      /// stores the step and starts the progress timer.
      /// </summary>
      private void SetProgress( int value_N )
      {
         if( this.InvokeRequired )
         {
            VoidIntDelegate d_LO = new VoidIntDelegate( SetProgress );
            this.Invoke( d_LO, new object[] { value_N } );
            return;
         }

         columnOffset = 0;
         initStep = value_N;
         progressTimer.Enabled = true;
      }

      private void PopulateCategories()
      {
         // IsThemeActive returning 0 is taken as the classic theme.
         classicThemeActive = ( 0 == NativeMethods.IsThemeActive() );

         categoryCombo.Items.Clear();
         foreach( string category_RO in presets.Categories )
         {
            // A category with no resource string is shown by its raw name. FindCategoryIndex
            // depends on this same mapping to locate it later.
            string name_LO = resourceManager.GetString( category_RO );
            categoryCombo.Items.Add( string.IsNullOrEmpty( name_LO ) ? category_RO : name_LO );
         }

         categoryCombo.SelectedIndexChanged += new EventHandler( OnCategorySelected );
         this.LoadPresetCategories();
      }

      /// <summary>
      /// All four images share one try block, so a failure on a later image leaves the earlier ones
      /// already replaced.
      /// </summary>
      private void InitializeButtonImages()
      {
         // Загружаем изображения для кнопок из ресурсов EXE-файла
         // Если что-то пошло не так, используем кнопки по умолчанию, загруженные в дизайнере
         try
         {
            this.moveUpButton.Image = new Bitmap( typeof( Main ).Assembly.GetManifestResourceStream( StringResources.ImageResources.WYj6UUacr( 1464 ) ) );
            this.moveDownButton.Image = new Bitmap( typeof( Main ).Assembly.GetManifestResourceStream( StringResources.ImageResources.WYj6UUacr( 1530 ) ) );
            this.presetSettingsButton.Image = new Bitmap( typeof( Main ).Assembly.GetManifestResourceStream( StringResources.ImageResources.WYj6UUacr( 1600 ) ) );
            this.openFolderButton.Image = new Bitmap( typeof( Main ).Assembly.GetManifestResourceStream( StringResources.ImageResources.WYj6UUacr( 1698 ) ) );
         }
         catch
         {
            // Catch exception silently
         }
         // The tags button is hidden unless the app property reads as a true value.
         if( false == FormattingFunctions.IsTrueValue( propman[DvsMain.App_TagsEditingEnabled_EN] ) )
            this.tagsButton.Visible = false;

         addFilesDialog.Filter = GetInputFileFilter();

         if( string.IsNullOrEmpty( addFilesDialog.Filter ) )
            addFilesDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
      }

      /// <summary>
      /// Clearing the items resets SelectedIndex to -1, so the previous index is captured first and
      /// reapplied after the refill.
      /// </summary>
      private void LoadPresetCategories()
      {
         int ts_N;

         ts_N = categoryCombo.SelectedIndex;
         categoryCombo.Items.Clear();
         foreach( string category_RO in presets.Categories )
         {
            string name_LO = resourceManager.GetString( category_RO );
            categoryCombo.Items.Add( string.IsNullOrEmpty( name_LO ) ? category_RO : name_LO );
         }

         // With no previous selection, the saved index is read. Its fallback is the current
         // SelectedIndex, which is -1 after the clear.
         if( -1 == ts_N )
            ts_N = appProps.Get<int>( LastCategoryIndex_PN, categoryCombo.SelectedIndex );

         // An index that is out of range or still -1 falls to the default category. If that name
         // is not in the combo, FindCategoryIndex gives -1 and nothing ends up selected.
         if( ts_N >= categoryCombo.Items.Count || -1 == ts_N )
            categoryCombo.SelectedIndex = FindCategoryIndex( presets.DefaultCategory );
         else
            categoryCombo.SelectedIndex = ts_N;
      }

      /// <summary>
      /// An index past the category count becomes 0, and -1 means nothing to load.
      /// </summary>
      private void LoadCategoryPresets( int category_N )
      {
         int ps_N, ts_N;
         string category_LO;
         List<Preset> items_LO;

         if( category_N >= presets.Categories.Count )
            category_N = 0;

         if( -1 == category_N )
            return;

         ps_N = presetCombo.SelectedIndex;
         items_LO = new List<Preset>();
         category_LO = presets.Categories[category_N];

         // A preset belongs to the category when its Category string equals the raw, unlocalized
         // category name.
         foreach( Preset ps_LO in presets.Presets )
         {
            if( ps_LO.Category == category_LO )
               items_LO.Add( ps_LO );
         }

         presetCombo.SetItems( GuiLib.CreateCustomItemsList( items_LO ) );

         // The previous preset index is kept while it still fits the new list. Otherwise the saved
         // index is used, then 0. An empty list gets no selection.
         if( ps_N < presetCombo.Items.Count && -1 != ps_N )
            presetCombo.SelectedIndex = ps_N;
         else if( 0 < presetCombo.Items.Count )
         {
            ts_N = appProps.Get<int>( LastPresetIndex_PN, 0 );

            if( -1 != ts_N && ts_N < presetCombo.Items.Count )
               presetCombo.SelectedIndex = ts_N;
            else
               presetCombo.SelectedIndex = 0;
         }

         presetCombo.Refresh();
      }

      /// <summary>
      /// Translates the name the same way the combo items were built, then searches the displayed
      /// items. The result is -1 when no item matches.
      /// </summary>
      private int FindCategoryIndex( string name_RO )
      {
         string to_LO = resourceManager.GetString( name_RO );

         if( false == string.IsNullOrEmpty( to_LO ) )
            name_RO = to_LO;

         return categoryCombo.Items.IndexOf( name_RO );
      }

   }
}

/*
 * Main window of a stereo photo tool: the user loads a left and a right image, or a single image,
 * and can nudge and rotate each side on a transparent merged preview. A StereoProcessor then
 * merges them and saves the result to the path in the output box. FormLoad runs InitConfig before
 * InitComponents, because the latter reads the configuration it creates. Merge progress arrives
 * through the processor's event and is marshalled to the UI thread. When the progress reaches its
 * total, the form leaves merging mode, saves, and shows the result dialogs. The fields isMerging
 * and runBtnText are shared by RunMerge, ChangeProgressBar and ShowProcessUI, and updatingControls
 * keeps the numeric handlers from writing back while stored settings are loaded into them.
 */
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using GdPicture;
using AlnoZa.ImageUtils;
using System.Collections.Generic;

namespace Free3DPhotoMaker
{
  /// <summary>
  /// Derives from DvsMain, which supplies locMgr, splash, showOfferScreen, GetAppTitleWithVersion
  /// and CheckForUpdates used below.
  /// </summary>
  public class Main : DvsMain
  {
    /// <summary>
    /// Holds the loaded images, the per-side adjustment settings in ImageSetts, the chosen
    /// algorithm and the merge itself.
    /// </summary>
    private StereoProcessor processor;
    /// <summary>
    /// Null until InitConfig runs from FormLoad, so any handler that touches conf relies on the
    /// form having loaded.
    /// </summary>
    private Configuration conf;
    /// <summary>
    /// True from the start of a merge in RunMerge until Stop is pressed or ChangeProgressBar sees
    /// the last part; ShowProcessUI only saves once it is false.
    /// </summary>
    private bool isMerging;
    /// <summary>
    /// Caption of the run button saved when it is switched to the stop caption, and put back when
    /// the process UI is hidden.
    /// </summary>
    private string runBtnText;
    /// <summary>
    /// Raised while a radio button copies stored offsets and angle into the numeric controls; the X
    /// and angle handlers check it so those loads are not written back as edits.
    /// </summary>
    private bool updatingControls;
    private System.ComponentModel.IContainer components;

    public Main()
    {
      InitializeComponent();
      processor = new StereoProcessor();
      // Subscribed in the constructor so that progress from any later Merge call reaches the
      // progress bar.
      processor.MergeProgressChanged += new StereoProcessor.MergeProgressChangedDelegate(ChangeProgressBar);
    }

    public void InitConfig()
    {
      // The configuration is backed by this program's registry key; the form title and the
      // algorithm list are stored in it for use by other parts.
      conf = new Configuration(Programs.GetRegKey(Programs.ID.Free3DPhotoMaker));
      conf.InitStorableKeyList();
      conf.ConfigHolder.Set(Configuration.MainFormName, Text);
      processor.SetAvailableAlgorithms(conf.ConfigHolder);
    }

    public void InitComponents()
    {
      locMgr.ApplyCultureForAll(locMgr.ReadCurrentCulture());
      // Setting output.Text raises TextChanged, which runs CreateAbsNewName and stores the indexed
      // name back as the OutputFile setting.
      output.Text = FileUtils.AppendIndexToFileName(conf.ConfigHolder.GetString(Configuration.OutputFile));
      chkShowPreview.Checked = conf.ConfigHolder.GetBool(Configuration.ShowPreview);
      chkUseSingle.Checked = conf.ConfigHolder.GetBool(Configuration.UseSingleImage);
      // Setting Checked above raises CheckedChanged only when the value changes, so these lines
      // repeat its effects for the case where it stays the same.
      processor.UseSingle = chkUseSingle.Checked;
      swapBtn.Enabled = !chkUseSingle.Checked;
      loadRightBtn.Enabled = !chkUseSingle.Checked;
      runBtn.Enabled = false;

      // On the first run the bundled sample pair is loaded and the flag is cleared, so the sample
      // appears once.
      if (conf.ConfigHolder.GetBool(Configuration.FirstRun))
      {
        processor.OpenImage(Resources.img.LeftImg, StereoProcessor.ImageSide.Left);
        processor.OpenImage(Resources.img.RightImg, StereoProcessor.ImageSide.Right);

        if (processor.Ready())
        {
          SetLeftRightImgs();
          runBtn.Enabled = true;
        }
        conf.ConfigHolder.Set(Configuration.FirstRun, false);
      }
    }
    
    /// <summary>
    /// Rebuilds the algorithm list for a new culture and keeps the previous selection by index.
    /// Clearing Items resets the selection, so the saved index is put back afterwards, with 0 used
    /// when nothing was selected. Setting SelectedIndex raises algComboBox_SelectedIndexChanged,
    /// which passes the chosen algorithm to the processor.
    /// </summary>
    public override void SetCulture(string culture)
    {
      List<ComboBoxItem<StereoProcessor.StereoAlgorithm>> list;

      processor.SetAvailableAlgorithms(conf.ConfigHolder);
      int selIndex = algComboBox.SelectedIndex;

      algComboBox.Items.Clear();

      list = (List<ComboBoxItem<StereoProcessor.StereoAlgorithm>>)conf.ConfigHolder[Configuration.AvailableAlgorithms];

      for (int i = 0; i < list.Count; i++)
      {
        algComboBox.Items.Add(list[i]);
      }
      algComboBox.SelectedIndex = selIndex;
      if (selIndex == -1)
        algComboBox.SelectedIndex = 0;
      UpdateTitle();
    }

    private void UpdateTitle()
    {
      Text = GetAppTitleWithVersion();
    }

    #region Merge
    /// <summary>
    /// May be called from the merging thread. In that case it re-invokes itself on the UI thread
    /// and returns. Maximum is set before Value so that Value stays in range. For example, 3 of 10
    /// shows 3. At 10 of 10 merging ends, the UI is restored and the bar goes back to 0.
    /// </summary>
    private void ChangeProgressBar(int mergedParts, int total)
    {
      if (InvokeRequired)
      {
        Invoke(new StereoProcessor.MergeProgressChangedDelegate(ChangeProgressBar), mergedParts, total);
        return;
      }
      progressBar.Maximum = total;
      progressBar.Value = mergedParts;
      if (mergedParts >= progressBar.Maximum)
      {
        // Cleared before ShowProcessUI(false) so that call goes on to save and report the result
        // instead of returning early.
        isMerging = false;
        ShowProcessUI(false);
        progressBar.Value = 0;
      }
    }

    /// <summary>
    /// With show true, locks every editing control and turns the run button into a stop button.
    /// With show false, unlocks them, keeping the right-image and swap buttons off in single-image
    /// mode, and then handles the finished merge.
    /// </summary>
    public void ShowProcessUI(bool show)
    {
      if (show)
      {
        runBtnText = runBtn.Text;
        runBtn.Text = CommonData.Stop;
      }
      else
      {
        runBtn.Text = runBtnText;
      }

      browseBtn.Enabled = !show;
      loadLeftBtn.Enabled = !show;
      loadRightBtn.Enabled = !show && !processor.UseSingle;
      optionsBtn.Enabled = !show;
      swapBtn.Enabled = !show && !processor.UseSingle;
      output.Enabled = !show;
      algComboBox.Enabled = !show;
      statusLabel.Visible = show;
      progressBar.Visible = show;

      // The stop path in RunMerge calls this while isMerging is still true, so a stopped merge
      // neither saves nor shows a message.
      if (show || isMerging)
        return;

      StereoProcessor.ProcessStatus status = processor.Status;
      // A save is only tried when the status is Merged. An unmerged status, or a failed save
      // through the short-circuit, falls through to the status message.
      if (status == StereoProcessor.ProcessStatus.Merged && processor.SaveToFile(output.Text))
      {
        if (chkShowPreview.Checked)
        {
          PreviewForm preview = new PreviewForm(processor.ResImage);
          preview.ShowDialog(this);
        }
        CompleteMessage cm = new CompleteMessage(conf.ConfigHolder, true);
        cm.ShowDialog(this);
        cm.Dispose();
        showOfferScreen = true;
      }
      else
      {
        MessageBox.Show(processor.GetStatusMsg());
      }
    }
    #endregion
    #region Load imgs
    /// <summary>
    /// OpenImage returns an image handle, and only a positive one counts as loaded. The file dialog
    /// is disposed in both branches. The output name is refreshed even when the dialog is
    /// cancelled.
    /// </summary>
    private void LoadLeft(object sender, EventArgs e)
    {
      OpenFileDialog dlg;
      dlg = new OpenFileDialog();
      dlg.Filter = ImageUtils.GetOpenDialogFilter();
      if (dlg.ShowDialog(this) == DialogResult.OK)
      {
        string fileName = dlg.FileName;
        dlg.Dispose();
        Cursor = Cursors.WaitCursor;
        int image = processor.OpenImage(fileName, StereoProcessor.ImageSide.Left);
        if (image > 0)
        {
          // The offset ranges depend on the processor's image size, so they are reset after every
          // load.
          SetOffsetLimits();
          SetLeftLoaded(true);
          // Shows the new image in whichever view is active; in adjust mode the whole transparent
          // preview is rebuilt with default settings.
          if (splitContainer1.Visible)
            imgLeftViewer.DisplayFromGdPictureImage(image);
          else
            imgMergedViewer.DisplayFromGdPictureImage(processor.MergeTransparentPreview(new StereoProcessor.ImageSettings(), imgMergedViewer.Width, imgMergedViewer.Height));
        }
        if (processor.Ready())
        {
          runBtn.Enabled = true;
        }
        Cursor = Cursors.Default;
      }
      else
        dlg.Dispose();
      output.Text = FileUtils.AppendIndexToFileName(conf.ConfigHolder.GetString(Configuration.OutputFile));
    }

    /// <summary>
    /// Same steps as LoadLeft for the right side.
    /// </summary>
    private void LoadRight(object sender, EventArgs e)
    {
       OpenFileDialog dlg;
       dlg = new OpenFileDialog();
       dlg.Filter = ImageUtils.GetOpenDialogFilter();
       if (dlg.ShowDialog(this) == DialogResult.OK)
       {
          string fileName = dlg.FileName;
          dlg.Dispose();
          Cursor = Cursors.WaitCursor;
          int image = processor.OpenImage(fileName, StereoProcessor.ImageSide.Right);
          if (image > 0)
          {
            SetOffsetLimits();
            SetRightLoaded(true);
            if (splitContainer1.Visible)
              imgRightViewer.DisplayFromGdPictureImage(image);
            else
              imgMergedViewer.DisplayFromGdPictureImage(processor.MergeTransparentPreview(new StereoProcessor.ImageSettings(), imgMergedViewer.Width, imgMergedViewer.Height));
          }
          if (processor.Ready())
          {
            runBtn.Enabled = true;
          }
          Cursor = Cursors.Default;
       }
       else
         dlg.Dispose();
       output.Text = FileUtils.AppendIndexToFileName(conf.ConfigHolder.GetString(Configuration.OutputFile));
    }
    #endregion
    #region ShowMergedImg
    /// <summary>
    /// Refreshes whichever view is visible: the two side viewers, or the merged viewer in adjust
    /// mode. It does nothing if neither is visible.
    /// </summary>
    private void SetLeftRightImgs()
    {
      if (splitContainer1.Visible)
      {
        imgLeftViewer.DisplayFromGdPictureImage(processor.LeftImage);
        imgRightViewer.DisplayFromGdPictureImage(processor.RightImage);
      }
      else if (moverPanel.Visible)
      {
        imgMergedViewer.DisplayFromGdPictureImage(processor.TransparentMergedImage);
      }
    }

    private void SwapLeftRightImgs(object sender, EventArgs e)
    {
      processor.Swap();
      SetLeftRightImgs();
    }
    #endregion
    #region MainOpt
    /// <summary>
    /// Runs on every TextChanged, including programmatic ones, so the stored output path always
    /// follows the text box.
    /// </summary>
    private void CreateAbsNewName(object sender, EventArgs arg)
    {
      conf.ConfigHolder.Set(Configuration.OutputFile, output.Text);
    }

    private void RunMerge(object sender, EventArgs arg)
    {
      // GetFileName returns an empty string when the text is empty or ends in a directory
      // separator.
      if (Path.GetFileName(output.Text).Length == 0)
      {
        MessageBox.Show(this, "Output file name is not specified.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      if (!isMerging)
      {
        // A fresh indexed name is taken before each run so that successive merges get distinct
        // file names.
        output.Text = FileUtils.AppendIndexToFileName(conf.ConfigHolder.GetString(Configuration.OutputFile));
        isMerging = true;
        ShowProcessUI(true);
        // Merge reports back only through MergeProgressChanged, which drives ChangeProgressBar.
        processor.Merge();
      }
      else
      {
        // Stop is sent first; ShowProcessUI(false) runs while isMerging is still true so it skips
        // saving, and only then is the flag cleared.
        processor.Stop();
        ShowProcessUI(false);
        isMerging = false;
      }
    }
    #endregion

    private void Main_FormClosing(object sender, FormClosingEventArgs e)
    {
      processor.Clear();
      conf.Save();
      locMgr.WriteCurrentCulture();
    }

    /// <summary>
    /// Opens the save dialog at the stored output path. CheckFileExists is off so a new name can be
    /// chosen. The chosen name reaches the configuration through output's TextChanged. The finally
    /// block disposes the dialog even if ShowDialog throws.
    /// </summary>
    private void SaveFile(object sender, EventArgs arg)
    {
      SaveFileDialog dlg = new SaveFileDialog();
      string path = conf.ConfigHolder.GetString(Configuration.OutputFile);
      dlg.InitialDirectory = Path.GetDirectoryName(path);
      dlg.FileName = Path.GetFileName(path);
      dlg.CheckFileExists = false;
      dlg.Filter = ImageUtils.GetSaveDialogFilter();
      try
      {
        if (dlg.ShowDialog(this) == DialogResult.OK)
          output.Text = dlg.FileName;
      }
      finally
      {
        dlg.Dispose();
      }
    }

    private void FormLoad(object sender, EventArgs e)
    {
      InitConfig();
      InitComponents();
      if (!conf.ConfigHolder.GetBool(Configuration.DoNotShowWelcomeScreen))
      {
        WelcomeForm welcome = new WelcomeForm();
        // The splash, when present, is closed before the modal welcome window opens over the form.
        if (splash != null)
          splash.Close();
        welcome.ShowModal(this, conf.ConfigHolder);
      }
    }

    private void algComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      processor.Algorithm = ((ComboBoxItem<StereoProcessor.StereoAlgorithm>)algComboBox.SelectedItem).Value;
    }

    private void chkShowPreview_CheckedChanged(object sender, EventArgs e)
    {
      conf.ConfigHolder.Set(Configuration.ShowPreview, (object)chkShowPreview.Checked);
    }

    /// <summary>
    /// The options form is registered with locMgr only while it is open, so a culture change made
    /// inside it is applied to it as well.
    /// </summary>
    private void optionsBtn_Click(object sender, EventArgs e)
    {
      OptionsForm options = new OptionsForm(this);
      options.CheckUpdatesClicked += new EventHandler<EventArgs>(OptionsCheckUpdatesClicked);
      options.CultureChanged += new VoidStringDelegate(OptionsCultureChanged);
      locMgr.Add((ILocalizable)options);
      options.ShowModal(conf.ConfigHolder);
      locMgr.Remove((ILocalizable)options);
    }

    private void OptionsCultureChanged(string culture)
    {
      locMgr.WriteCurrentCulture();
      locMgr.ApplyCultureForAll(culture);
    }

    private void OptionsCheckUpdatesClicked(object sender, EventArgs e)
    {
      CheckForUpdates(false);
    }

    /// <summary>
    /// Each offset may move up to a quarter of the image size in either direction, using integer
    /// division: a width of 1600 gives -400 to 400, and a height of 1066 gives -266 to 266.
    /// </summary>
    private void SetOffsetLimits()
    {
      numericOffsetX.Minimum = -processor.Width / 4;
      numericOffsetX.Maximum = processor.Width / 4;
      numericOffsetY.Minimum = -processor.Height / 4;
      numericOffsetY.Maximum = processor.Height / 4;
    }

    /// <summary>
    /// The Enabled states of the two radio buttons double as loaded flags, and the adjust controls
    /// turn on only when both sides are loaded.
    /// </summary>
    private void SetLeftLoaded(bool loaded)
    {
      lRadioBtn.Enabled = loaded;
      EnableAdjustControls(lRadioBtn.Enabled && rRadioBtn.Enabled);
    }

    private void SetRightLoaded(bool loaded)
    {
      rRadioBtn.Enabled = loaded;
      EnableAdjustControls(lRadioBtn.Enabled && rRadioBtn.Enabled);
    }

    private void EnableAdjustControls(bool enable)
    {
      numericOffsetX.Enabled = enable;
      numericOffsetY.Enabled = enable;
      numericAngle.Enabled = enable;
      previewBtn.Enabled = enable;
      resetBtn.Enabled = enable;
    }

    /// <summary>
    /// Puts the adjust panel in the split view's place with the same bounds. It builds a
    /// default-settings transparent merge. Because moverPanel is now visible, SetLeftRightImgs then
    /// shows processor.TransparentMergedImage. The back button takes the adjust button's spot.
    /// </summary>
    private void adjustBtn_Click(object sender, EventArgs e)
    {
      moverPanel.Location = splitContainer1.Location;
      moverPanel.Size = splitContainer1.Size;
      splitContainer1.Visible = false;
      moverPanel.Visible = true;
      Cursor = Cursors.WaitCursor;
      processor.MergeTransparentPreview(new StereoProcessor.ImageSettings(), imgMergedViewer.Width, imgMergedViewer.Height);
      SetLeftRightImgs();
      Cursor = Cursors.Default;
      backBtn.Location = adjustBtn.Location;
      backBtn.Visible = true;
      adjustBtn.Visible = false;
    }

    /// <summary>
    /// Builds the preview from the current per-side settings, sized to the merged viewer.
    /// </summary>
    private void previewBtn_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      imgMergedViewer.DisplayFromGdPictureImage(processor.MergeTransparentPreview(processor.ImageSetts, imgMergedViewer.Width, imgMergedViewer.Height));
      Cursor = Cursors.Default;
    }

    private void resetBtn_Click(object sender, EventArgs e)
    {
      Cursor = Cursors.WaitCursor;
      // The chained assignment sets the angle first, then X, then Y. Each change raises its
      // ValueChanged handler, so the checked side ends with offset (0, 0) and angle 0 before the
      // preview is rebuilt. The other side keeps its settings.
      numericOffsetY.Value = numericOffsetX.Value = numericAngle.Value = 0;
      imgMergedViewer.DisplayFromGdPictureImage(processor.MergeTransparentPreview(processor.ImageSetts, imgMergedViewer.Width, imgMergedViewer.Height));
      Cursor = Cursors.Default;
    }

    /// <summary>
    /// Both radio buttons sit in moverPanel and so exclude each other; only the checked side
    /// receives the new offset. Unlike the X handler, this one does not check updatingControls.
    /// </summary>
    private void numericOffsetY_ValueChanged(object sender, EventArgs e)
    {
      if (lRadioBtn.Checked)
        processor.ImageSetts.LeftOffset = new Point((int)numericOffsetX.Value, (int)numericOffsetY.Value);
      if (rRadioBtn.Checked)
        processor.ImageSetts.RightOffset = new Point((int)numericOffsetX.Value, (int)numericOffsetY.Value);
    }

    private void numericOffsetX_ValueChanged(object sender, EventArgs e)
    {
      if (updatingControls)
        return;
      if (lRadioBtn.Checked)
        processor.ImageSetts.LeftOffset = new Point((int)numericOffsetX.Value, (int)numericOffsetY.Value);
      if (rRadioBtn.Checked)
        processor.ImageSetts.RightOffset = new Point((int)numericOffsetX.Value, (int)numericOffsetY.Value);
    }

    /// <summary>
    /// CheckedChanged fires on uncheck as well, which is ignored. On check, the left side's stored
    /// offset and angle are loaded into the controls under updatingControls.
    /// </summary>
    private void lRadioBtn_CheckedChanged(object sender, EventArgs e)
    {
      if (!lRadioBtn.Checked)
        return;
      updatingControls = true;
      numericOffsetX.Value = processor.ImageSetts.LeftOffset.X;
      numericOffsetY.Value = processor.ImageSetts.LeftOffset.Y;
      numericAngle.Value = processor.ImageSetts.LeftAngle;
      updatingControls = false;
    }

    /// <summary>
    /// Mirror of lRadioBtn_CheckedChanged for the right side's stored settings.
    /// </summary>
    private void rRadioBtn_CheckedChanged(object sender, EventArgs e)
    {
      if (!rRadioBtn.Checked)
        return;
      updatingControls = true;
      numericOffsetX.Value = processor.ImageSetts.RightOffset.X;
      numericOffsetY.Value = processor.ImageSetts.RightOffset.Y;
      numericAngle.Value = processor.ImageSetts.RightAngle;
      updatingControls = false;
    }

    /// <summary>
    /// Reverses adjustBtn_Click: the split view gets the panel's bounds back and both side images
    /// are redisplayed.
    /// </summary>
    private void backBtn_Click(object sender, EventArgs e)
    {
      splitContainer1.Location = moverPanel.Location;
      splitContainer1.Size = moverPanel.Size;
      splitContainer1.Visible = true;
      moverPanel.Visible = false;
      SetLeftRightImgs();
      adjustBtn.Location = backBtn.Location;
      backBtn.Visible = false;
      adjustBtn.Visible = true;
    }

    /// <summary>
    /// The angle control ranges from -90 to 90, as set in InitializeComponent, and the value is
    /// stored as a whole number for the checked side.
    /// </summary>
    private void numericAngle_ValueChanged(object sender, EventArgs e)
    {
      if (updatingControls)
        return;
      if (lRadioBtn.Checked)
        processor.ImageSetts.LeftAngle = (int)numericAngle.Value;
      if (rRadioBtn.Checked)
        processor.ImageSetts.RightAngle = (int)numericAngle.Value;
    }

    private void Main_ResizeBegin(object sender, EventArgs e)
    {
    }

    private void Main_ResizeEnd(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Persists the single-image choice. It disables the controls that need a right image and
    /// re-checks readiness, since the rule for a complete input changes with the mode.
    /// </summary>
    private void chkUseSingle_CheckedChanged(object sender, EventArgs e)
    {
      conf.ConfigHolder.Set(Configuration.UseSingleImage, (object)chkUseSingle.Checked);
      swapBtn.Enabled = !chkUseSingle.Checked;
      loadRightBtn.Enabled = !chkUseSingle.Checked;
      processor.UseSingle = chkUseSingle.Checked;
      runBtn.Enabled = processor.Ready();
    }

    /// <summary>
    /// Disposes the components container when present, then lets the base form release the rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the child controls, applies their localized resources from the form's resource file
    /// and wires every event handler used above. The decimal constructors with int.MinValue as
    /// flags give negative bounds: the angle runs from -90 to 90, and the X offset starts with a
    /// minimum of -100 until SetOffsetLimits replaces it. lRadioBtn starts checked, so the left
    /// side is the initial adjustment target.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
      splitContainer1 = new System.Windows.Forms.SplitContainer();
      imgLeftViewer = new GdPicture.GdViewer();
      imgRightViewer = new GdPicture.GdViewer();
      progressBar = new System.Windows.Forms.ProgressBar();
      statusLabel = new System.Windows.Forms.Label();
      chkShowPreview = new System.Windows.Forms.CheckBox();
      optionsBtn = new System.Windows.Forms.Button();
      algComboBox = new System.Windows.Forms.ComboBox();
      AlgLabel = new System.Windows.Forms.Label();
      methodLabel = new System.Windows.Forms.Label();
      borderV1 = new System.Windows.Forms.Label();
      borderV2 = new System.Windows.Forms.Label();
      browseBtn = new System.Windows.Forms.Button();
      swapBtn = new System.Windows.Forms.Button();
      output = new System.Windows.Forms.TextBox();
      runBtn = new System.Windows.Forms.Button();
      loadRightBtn = new System.Windows.Forms.Button();
      loadLeftBtn = new System.Windows.Forms.Button();
      adjustBtn = new System.Windows.Forms.Button();
      moverPanel = new System.Windows.Forms.Panel();
      numericAngle = new System.Windows.Forms.NumericUpDown();
      angleLabel = new System.Windows.Forms.Label();
      previewBtn = new System.Windows.Forms.Button();
      resetBtn = new System.Windows.Forms.Button();
      offsetXLabel = new System.Windows.Forms.Label();
      offsetYLabel = new System.Windows.Forms.Label();
      numericOffsetY = new System.Windows.Forms.NumericUpDown();
      numericOffsetX = new System.Windows.Forms.NumericUpDown();
      rRadioBtn = new System.Windows.Forms.RadioButton();
      lRadioBtn = new System.Windows.Forms.RadioButton();
      imgMergedViewer = new GdPicture.GdViewer();
      backBtn = new System.Windows.Forms.Button();
      chkUseSingle = new System.Windows.Forms.CheckBox();
      splitContainer1.Panel1.SuspendLayout();
      splitContainer1.Panel2.SuspendLayout();
      splitContainer1.SuspendLayout();
      moverPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(numericAngle)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(numericOffsetY)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(numericOffsetX)).BeginInit();
      SuspendLayout();
      // 
      // splitContainer1
      // 
      resources.ApplyResources(splitContainer1, "splitContainer1");
      splitContainer1.BackColor = System.Drawing.Color.Transparent;
      splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      splitContainer1.Panel1.Controls.Add(imgLeftViewer);
      // 
      // splitContainer1.Panel2
      // 
      splitContainer1.Panel2.Controls.Add(imgRightViewer);
      // 
      // imgLeftViewer
      // 
      imgLeftViewer.AnimateGIF = false;
      imgLeftViewer.BackColor = System.Drawing.Color.Transparent;
      imgLeftViewer.BackgroundImage = null;
      resources.ApplyResources(imgLeftViewer, "imgLeftViewer");
      imgLeftViewer.ContinuousViewMode = true;
      imgLeftViewer.Cursor = System.Windows.Forms.Cursors.Default;
      imgLeftViewer.DisplayQuality = GdPicture.DisplayQuality.DisplayQualityLow;
      imgLeftViewer.DisplayQualityAuto = false;
      imgLeftViewer.DocumentAlignment = GdPicture.ViewerDocumentAlignment.DocumentAlignmentMiddleCenter;
      imgLeftViewer.DocumentPosition = GdPicture.ViewerDocumentPosition.DocumentPositionMiddleCenter;
      imgLeftViewer.EnableMenu = true;
      imgLeftViewer.EnableMouseWheel = true;
      imgLeftViewer.ForceScrollBars = false;
      imgLeftViewer.ForceTemporaryModeForImage = false;
      imgLeftViewer.ForceTemporaryModeForPDF = false;
      imgLeftViewer.ForeColor = System.Drawing.Color.Black;
      imgLeftViewer.Gamma = 1F;
      imgLeftViewer.IgnoreDocumentResolution = false;
      imgLeftViewer.KeepDocumentPosition = false;
      imgLeftViewer.LockViewer = false;
      imgLeftViewer.MouseButtonForMouseMode = GdPicture.MouseButton.MouseButtonLeft;
      imgLeftViewer.MouseMode = GdPicture.ViewerMouseMode.MouseModeDefault;
      imgLeftViewer.MouseWheelMode = GdPicture.ViewerMouseWheelMode.MouseWheelModeZoom;
      imgLeftViewer.Name = "imgLeftViewer";
      imgLeftViewer.OptimizeDrawingSpeed = true;
      imgLeftViewer.PdfDisplayFormField = true;
      imgLeftViewer.PDFShowDialogForPassword = true;
      imgLeftViewer.RectBorderColor = System.Drawing.Color.Black;
      imgLeftViewer.RectBorderSize = 1;
      imgLeftViewer.RectIsEditable = true;
      imgLeftViewer.RegionsAreEditable = true;
      imgLeftViewer.ScrollBars = true;
      imgLeftViewer.ScrollLargeChange = 50;
      imgLeftViewer.ScrollSmallChange = 1;
      imgLeftViewer.SilentMode = true;
      imgLeftViewer.Zoom = 0.001D;
      imgLeftViewer.ZoomCenterAtMousePosition = false;
      imgLeftViewer.ZoomMode = GdPicture.ViewerZoomMode.ZoomModeBestFit;
      imgLeftViewer.ZoomStep = 25;
      // 
      // imgRightViewer
      // 
      imgRightViewer.AnimateGIF = false;
      imgRightViewer.BackColor = System.Drawing.Color.Transparent;
      imgRightViewer.BackgroundImage = null;
      resources.ApplyResources(imgRightViewer, "imgRightViewer");
      imgRightViewer.ContinuousViewMode = true;
      imgRightViewer.Cursor = System.Windows.Forms.Cursors.Default;
      imgRightViewer.DisplayQuality = GdPicture.DisplayQuality.DisplayQualityLow;
      imgRightViewer.DisplayQualityAuto = false;
      imgRightViewer.DocumentAlignment = GdPicture.ViewerDocumentAlignment.DocumentAlignmentMiddleCenter;
      imgRightViewer.DocumentPosition = GdPicture.ViewerDocumentPosition.DocumentPositionMiddleCenter;
      imgRightViewer.EnableMenu = true;
      imgRightViewer.EnableMouseWheel = true;
      imgRightViewer.ForceScrollBars = false;
      imgRightViewer.ForceTemporaryModeForImage = false;
      imgRightViewer.ForceTemporaryModeForPDF = false;
      imgRightViewer.ForeColor = System.Drawing.Color.Black;
      imgRightViewer.Gamma = 1F;
      imgRightViewer.IgnoreDocumentResolution = false;
      imgRightViewer.KeepDocumentPosition = false;
      imgRightViewer.LockViewer = false;
      imgRightViewer.MouseButtonForMouseMode = GdPicture.MouseButton.MouseButtonLeft;
      imgRightViewer.MouseMode = GdPicture.ViewerMouseMode.MouseModeDefault;
      imgRightViewer.MouseWheelMode = GdPicture.ViewerMouseWheelMode.MouseWheelModeZoom;
      imgRightViewer.Name = "imgRightViewer";
      imgRightViewer.OptimizeDrawingSpeed = true;
      imgRightViewer.PdfDisplayFormField = true;
      imgRightViewer.PDFShowDialogForPassword = true;
      imgRightViewer.RectBorderColor = System.Drawing.Color.Black;
      imgRightViewer.RectBorderSize = 1;
      imgRightViewer.RectIsEditable = true;
      imgRightViewer.RegionsAreEditable = true;
      imgRightViewer.ScrollBars = true;
      imgRightViewer.ScrollLargeChange = 50;
      imgRightViewer.ScrollSmallChange = 1;
      imgRightViewer.SilentMode = true;
      imgRightViewer.Zoom = 0.001D;
      imgRightViewer.ZoomCenterAtMousePosition = false;
      imgRightViewer.ZoomMode = GdPicture.ViewerZoomMode.ZoomModeBestFit;
      imgRightViewer.ZoomStep = 25;
      // 
      // progressBar
      // 
      resources.ApplyResources(progressBar, "progressBar");
      progressBar.Name = "progressBar";
      // 
      // statusLabel
      // 
      resources.ApplyResources(statusLabel, "statusLabel");
      statusLabel.BackColor = System.Drawing.Color.Transparent;
      statusLabel.ImageKey = Properties.Resources.OptimizedAlg;
      statusLabel.Name = "statusLabel";
      // 
      // chkShowPreview
      // 
      resources.ApplyResources(chkShowPreview, "chkShowPreview");
      chkShowPreview.BackColor = System.Drawing.Color.Transparent;
      chkShowPreview.ImageKey = Properties.Resources.OptimizedAlg;
      chkShowPreview.Name = "chkShowPreview";
      chkShowPreview.UseVisualStyleBackColor = false;
      chkShowPreview.CheckedChanged += new System.EventHandler(chkShowPreview_CheckedChanged);
      // 
      // optionsBtn
      // 
      resources.ApplyResources(optionsBtn, "optionsBtn");
      optionsBtn.ImageKey = Properties.Resources.OptimizedAlg;
      optionsBtn.Name = "optionsBtn";
      optionsBtn.UseVisualStyleBackColor = true;
      optionsBtn.Click += new System.EventHandler(optionsBtn_Click);
      // 
      // algComboBox
      // 
      resources.ApplyResources(algComboBox, "algComboBox");
      algComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      algComboBox.FormattingEnabled = true;
      algComboBox.Name = "algComboBox";
      algComboBox.SelectedIndexChanged += new System.EventHandler(algComboBox_SelectedIndexChanged);
      // 
      // AlgLabel
      // 
      resources.ApplyResources(AlgLabel, "AlgLabel");
      AlgLabel.BackColor = System.Drawing.Color.Transparent;
      AlgLabel.ImageKey = Properties.Resources.OptimizedAlg;
      AlgLabel.Name = "AlgLabel";
      // 
      // methodLabel
      // 
      resources.ApplyResources(methodLabel, "methodLabel");
      methodLabel.BackColor = System.Drawing.Color.Transparent;
      methodLabel.ImageKey = Properties.Resources.OptimizedAlg;
      methodLabel.Name = "methodLabel";
      // 
      // borderV1
      // 
      resources.ApplyResources(borderV1, "borderV1");
      borderV1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      borderV1.ImageKey = Properties.Resources.OptimizedAlg;
      borderV1.Name = "borderV1";
      // 
      // borderV2
      // 
      resources.ApplyResources(borderV2, "borderV2");
      borderV2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      borderV2.ImageKey = Properties.Resources.OptimizedAlg;
      borderV2.Name = "borderV2";
      // 
      // browseBtn
      // 
      resources.ApplyResources(browseBtn, "browseBtn");
      browseBtn.ImageKey = Properties.Resources.OptimizedAlg;
      browseBtn.Name = "browseBtn";
      browseBtn.UseVisualStyleBackColor = true;
      browseBtn.Click += new System.EventHandler(SaveFile);
      // 
      // swapBtn
      // 
      resources.ApplyResources(swapBtn, "swapBtn");
      swapBtn.ImageKey = Properties.Resources.OptimizedAlg;
      swapBtn.Name = "swapBtn";
      swapBtn.UseVisualStyleBackColor = true;
      swapBtn.Click += new System.EventHandler(SwapLeftRightImgs);
      // 
      // output
      // 
      resources.ApplyResources(output, "output");
      output.Name = "output";
      output.TextChanged += new System.EventHandler(CreateAbsNewName);
      // 
      // runBtn
      // 
      resources.ApplyResources(runBtn, "runBtn");
      runBtn.ImageKey = Properties.Resources.OptimizedAlg;
      runBtn.Name = "runBtn";
      runBtn.UseVisualStyleBackColor = true;
      runBtn.Click += new System.EventHandler(RunMerge);
      // 
      // loadRightBtn
      // 
      resources.ApplyResources(loadRightBtn, "loadRightBtn");
      loadRightBtn.ImageKey = Properties.Resources.OptimizedAlg;
      loadRightBtn.Name = "loadRightBtn";
      loadRightBtn.UseVisualStyleBackColor = true;
      loadRightBtn.Click += new System.EventHandler(LoadRight);
      // 
      // loadLeftBtn
      // 
      resources.ApplyResources(loadLeftBtn, "loadLeftBtn");
      loadLeftBtn.ImageKey = Properties.Resources.OptimizedAlg;
      loadLeftBtn.Name = "loadLeftBtn";
      loadLeftBtn.UseVisualStyleBackColor = true;
      loadLeftBtn.Click += new System.EventHandler(LoadLeft);
      // 
      // adjustBtn
      // 
      resources.ApplyResources(adjustBtn, "adjustBtn");
      adjustBtn.ImageKey = Properties.Resources.OptimizedAlg;
      adjustBtn.Name = "adjustBtn";
      adjustBtn.UseVisualStyleBackColor = true;
      adjustBtn.Click += new System.EventHandler(adjustBtn_Click);
      // 
      // moverPanel
      // 
      resources.ApplyResources(moverPanel, "moverPanel");
      moverPanel.BackColor = System.Drawing.Color.Transparent;
      moverPanel.Controls.Add(numericAngle);
      moverPanel.Controls.Add(angleLabel);
      moverPanel.Controls.Add(previewBtn);
      moverPanel.Controls.Add(resetBtn);
      moverPanel.Controls.Add(offsetXLabel);
      moverPanel.Controls.Add(offsetYLabel);
      moverPanel.Controls.Add(numericOffsetY);
      moverPanel.Controls.Add(numericOffsetX);
      moverPanel.Controls.Add(rRadioBtn);
      moverPanel.Controls.Add(lRadioBtn);
      moverPanel.Controls.Add(imgMergedViewer);
      moverPanel.Name = "moverPanel";
      // 
      // numericAngle
      // 
      resources.ApplyResources(numericAngle, "numericAngle");
      numericAngle.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
      numericAngle.Minimum = new decimal(new int[] { 90, 0, 0, int.MinValue });
      numericAngle.Name = "numericAngle";
      numericAngle.ValueChanged += new System.EventHandler(numericAngle_ValueChanged);
      // 
      // angleLabel
      // 
      resources.ApplyResources(angleLabel, "angleLabel");
      angleLabel.ImageKey = Properties.Resources.OptimizedAlg;
      angleLabel.Name = "angleLabel";
      // 
      // previewBtn
      // 
      resources.ApplyResources(previewBtn, "previewBtn");
      previewBtn.ImageKey = Properties.Resources.OptimizedAlg;
      previewBtn.Name = "previewBtn";
      previewBtn.UseVisualStyleBackColor = true;
      previewBtn.Click += new System.EventHandler(previewBtn_Click);
      // 
      // resetBtn
      // 
      resources.ApplyResources(resetBtn, "resetBtn");
      resetBtn.ImageKey = Properties.Resources.OptimizedAlg;
      resetBtn.Name = "resetBtn";
      resetBtn.UseVisualStyleBackColor = true;
      resetBtn.Click += new System.EventHandler(resetBtn_Click);
      // 
      // offsetXLabel
      // 
      resources.ApplyResources(offsetXLabel, "offsetXLabel");
      offsetXLabel.ImageKey = Properties.Resources.OptimizedAlg;
      offsetXLabel.Name = "offsetXLabel";
      // 
      // offsetYLabel
      // 
      resources.ApplyResources(offsetYLabel, "offsetYLabel");
      offsetYLabel.ImageKey = Properties.Resources.OptimizedAlg;
      offsetYLabel.Name = "offsetYLabel";
      // 
      // numericOffsetY
      // 
      resources.ApplyResources(numericOffsetY, "numericOffsetY");
      numericOffsetY.Name = "numericOffsetY";
      numericOffsetY.ValueChanged += new System.EventHandler(numericOffsetY_ValueChanged);
      // 
      // numericOffsetX
      // 
      resources.ApplyResources(numericOffsetX, "numericOffsetX");
      numericOffsetX.Minimum = new decimal(new int[] { 100, 0, 0, int.MinValue });
      numericOffsetX.Name = "numericOffsetX";
      numericOffsetX.ValueChanged += new System.EventHandler(numericOffsetX_ValueChanged);
      // 
      // rRadioBtn
      // 
      resources.ApplyResources(rRadioBtn, "rRadioBtn");
      rRadioBtn.ImageKey = Properties.Resources.OptimizedAlg;
      rRadioBtn.Name = "rRadioBtn";
      rRadioBtn.UseVisualStyleBackColor = true;
      rRadioBtn.CheckedChanged += new System.EventHandler(rRadioBtn_CheckedChanged);
      // 
      // lRadioBtn
      // 
      resources.ApplyResources(lRadioBtn, "lRadioBtn");
      lRadioBtn.Checked = true;
      lRadioBtn.ImageKey = Properties.Resources.OptimizedAlg;
      lRadioBtn.Name = "lRadioBtn";
      lRadioBtn.TabStop = true;
      lRadioBtn.UseVisualStyleBackColor = true;
      lRadioBtn.CheckedChanged += new System.EventHandler(lRadioBtn_CheckedChanged);
      // 
      // imgMergedViewer
      // 
      resources.ApplyResources(imgMergedViewer, "imgMergedViewer");
      imgMergedViewer.AnimateGIF = false;
      imgMergedViewer.BackColor = System.Drawing.Color.Transparent;
      imgMergedViewer.BackgroundImage = null;
      imgMergedViewer.ContinuousViewMode = true;
      imgMergedViewer.Cursor = System.Windows.Forms.Cursors.Default;
      imgMergedViewer.DisplayQuality = GdPicture.DisplayQuality.DisplayQualityLow;
      imgMergedViewer.DisplayQualityAuto = false;
      imgMergedViewer.DocumentAlignment = GdPicture.ViewerDocumentAlignment.DocumentAlignmentMiddleCenter;
      imgMergedViewer.DocumentPosition = GdPicture.ViewerDocumentPosition.DocumentPositionMiddleCenter;
      imgMergedViewer.EnableMenu = true;
      imgMergedViewer.EnableMouseWheel = false;
      imgMergedViewer.ForceScrollBars = false;
      imgMergedViewer.ForceTemporaryModeForImage = false;
      imgMergedViewer.ForceTemporaryModeForPDF = false;
      imgMergedViewer.ForeColor = System.Drawing.Color.Black;
      imgMergedViewer.Gamma = 1F;
      imgMergedViewer.IgnoreDocumentResolution = false;
      imgMergedViewer.KeepDocumentPosition = false;
      imgMergedViewer.LockViewer = false;
      imgMergedViewer.MouseButtonForMouseMode = GdPicture.MouseButton.MouseButtonLeft;
      imgMergedViewer.MouseMode = GdPicture.ViewerMouseMode.MouseModeDefault;
      imgMergedViewer.MouseWheelMode = GdPicture.ViewerMouseWheelMode.MouseWheelModeZoom;
      imgMergedViewer.Name = "imgMergedViewer";
      imgMergedViewer.OptimizeDrawingSpeed = true;
      imgMergedViewer.PdfDisplayFormField = true;
      imgMergedViewer.PDFShowDialogForPassword = true;
      imgMergedViewer.RectBorderColor = System.Drawing.Color.Black;
      imgMergedViewer.RectBorderSize = 1;
      imgMergedViewer.RectIsEditable = true;
      imgMergedViewer.RegionsAreEditable = true;
      imgMergedViewer.ScrollBars = true;
      imgMergedViewer.ScrollLargeChange = 50;
      imgMergedViewer.ScrollSmallChange = 1;
      imgMergedViewer.SilentMode = true;
      imgMergedViewer.Zoom = 0.001D;
      imgMergedViewer.ZoomCenterAtMousePosition = false;
      imgMergedViewer.ZoomMode = GdPicture.ViewerZoomMode.ZoomModeBestFit;
      imgMergedViewer.ZoomStep = 25;
      // 
      // backBtn
      // 
      resources.ApplyResources(backBtn, "backBtn");
      backBtn.Name = "backBtn";
      backBtn.UseVisualStyleBackColor = true;
      backBtn.Click += new System.EventHandler(backBtn_Click);
      // 
      // chkUseSingle
      // 
      resources.ApplyResources(chkUseSingle, "chkUseSingle");
      chkUseSingle.Name = "chkUseSingle";
      chkUseSingle.UseVisualStyleBackColor = true;
      chkUseSingle.CheckedChanged += new System.EventHandler(chkUseSingle_CheckedChanged);
      // 
      // Main
      // 
      AcceptButton = runBtn;
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      resources.ApplyResources(this, "$this");
      Controls.Add(chkUseSingle);
      Controls.Add(backBtn);
      Controls.Add(moverPanel);
      Controls.Add(adjustBtn);
      Controls.Add(splitContainer1);
      Controls.Add(progressBar);
      Controls.Add(statusLabel);
      Controls.Add(chkShowPreview);
      Controls.Add(optionsBtn);
      Controls.Add(algComboBox);
      Controls.Add(AlgLabel);
      Controls.Add(methodLabel);
      Controls.Add(borderV1);
      Controls.Add(borderV2);
      Controls.Add(browseBtn);
      Controls.Add(swapBtn);
      Controls.Add(output);
      Controls.Add(runBtn);
      Controls.Add(loadRightBtn);
      Controls.Add(loadLeftBtn);
      Name = "Main";
      SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      FormClosing += new System.Windows.Forms.FormClosingEventHandler(Main_FormClosing);
      Load += new System.EventHandler(FormLoad);
      ResizeBegin += new System.EventHandler(Main_ResizeBegin);
      ResizeEnd += new System.EventHandler(Main_ResizeEnd);
      splitContainer1.Panel1.ResumeLayout(false);
      splitContainer1.Panel2.ResumeLayout(false);
      splitContainer1.ResumeLayout(false);
      moverPanel.ResumeLayout(false);
      moverPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(numericAngle)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(numericOffsetY)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(numericOffsetX)).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }

    private System.Windows.Forms.ProgressBar progressBar;
    private System.Windows.Forms.Label statusLabel;
    private System.Windows.Forms.CheckBox chkShowPreview;
    private System.Windows.Forms.Button optionsBtn;
    private System.Windows.Forms.ComboBox algComboBox;
    private System.Windows.Forms.Label AlgLabel;
    private System.Windows.Forms.Label methodLabel;
    private System.Windows.Forms.Label borderV1;
    private System.Windows.Forms.Label borderV2;
    private System.Windows.Forms.Button browseBtn;
    private System.Windows.Forms.Button swapBtn;
    private System.Windows.Forms.TextBox output;
    private System.Windows.Forms.Button runBtn;
    private System.Windows.Forms.Button loadRightBtn;
    private System.Windows.Forms.Button loadLeftBtn;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private GdPicture.GdViewer imgLeftViewer;
    private GdPicture.GdViewer imgRightViewer;
    private System.Windows.Forms.Button adjustBtn;
    private System.Windows.Forms.Panel moverPanel;
    private System.Windows.Forms.Button resetBtn;
    private System.Windows.Forms.Label offsetXLabel;
    private System.Windows.Forms.Label offsetYLabel;
    private System.Windows.Forms.NumericUpDown numericOffsetY;
    private System.Windows.Forms.NumericUpDown numericOffsetX;
    private System.Windows.Forms.RadioButton rRadioBtn;
    private System.Windows.Forms.RadioButton lRadioBtn;
    private GdPicture.GdViewer imgMergedViewer;
    private System.Windows.Forms.Button previewBtn;
    private System.Windows.Forms.Label angleLabel;
    private System.Windows.Forms.NumericUpDown numericAngle;
    private System.Windows.Forms.Button backBtn;
    private System.Windows.Forms.CheckBox chkUseSingle;
  }
}

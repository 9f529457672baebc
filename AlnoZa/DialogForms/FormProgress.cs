using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace AlnoZa.DialogForms
{
  /// <summary>The progress window of a job: one line per step, the item's bar (and the total's in detailed mode),
  /// Stop while it runs, Close and Open folder when it is complete. Its IProgressDlg members may be called from any thread.</summary>
  public class FormProgress : LocalizableForm, IProgressDlg
  {
    public delegate void StopProgressHandler();

    public enum CommonIcons
    {
      Info,
      Warning,
      Error
    }

    private readonly StopProgressHandler stopHandler;
    private readonly Form owner;
    private readonly ListView lines = new ListView();
    private readonly ProgressBar itemBar = new ProgressBar();
    private readonly ProgressBar totalBar = new ProgressBar();
    private readonly Button stopButton = new Button();
    private readonly Button folderButton = new Button();
    private ProgressDisplayMode displayMode;
    private string captionBase = "";
    private string folder;
    private bool shownRaised;

    public FormProgress(StopProgressHandler stopHandler, Form owner)
    {
      this.stopHandler = stopHandler;
      this.owner = owner;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(480, 300);
      lines.SetBounds(10, 10, 460, 190);
      lines.View = View.Details;
      lines.HeaderStyle = ColumnHeaderStyle.None;
      lines.Columns.Add("", 440);
      lines.SmallImageList = new ImageList();
      itemBar.SetBounds(10, 210, 460, 18);
      totalBar.SetBounds(10, 234, 460, 18);
      stopButton.SetBounds(370, 264, 100, 26);
      stopButton.Click += OnStopClick;
      folderButton.SetBounds(260, 264, 100, 26);
      folderButton.Click += delegate { FileUtils.OpenDirectory(folder); };
      Controls.AddRange(new Control[] { lines, itemBar, totalBar, stopButton, folderButton });
      SetCulture(null);
      DisplayMode = ProgressDisplayMode.ProgressSimple;
    }

    /// <summary>Show the total percent in the window's caption.</summary>
    public bool ShowProgressInCaption { get; set; }

    public override void SetCulture(string culture)
    {
      folderButton.Text = "Open folder";
      stopButton.Text = displayMode == ProgressDisplayMode.Completed ? "Close" : CommonData.Stop;
    }

    public void SetCaptionBase(string caption, bool apply)
    {
      captionBase = caption;
      if (apply)
        OnUi(delegate { Text = captionBase; });
    }

    public ProgressDisplayMode DisplayMode
    {
      get { return displayMode; }
      set
      {
        OnUi(delegate
        {
          displayMode = value;
          bool completed = value == ProgressDisplayMode.Completed;
          itemBar.Visible = !completed;
          totalBar.Visible = value == ProgressDisplayMode.ProgressDetailed;
          folderButton.Visible = completed && !string.IsNullOrEmpty(folder);
          SetCulture(null);
          if (completed)
            Text = captionBase;
        });
      }
    }

    public void SetProgress(int value)
    {
      OnUi(delegate
      {
        itemBar.Value = Math.Max(0, Math.Min(100, value));
        if (ShowProgressInCaption && displayMode == ProgressDisplayMode.ProgressSimple)
          Text = value + "% - " + captionBase;
      });
    }

    public void SetTotalProgress(int value)
    {
      OnUi(delegate
      {
        totalBar.Value = Math.Max(0, Math.Min(100, value));
        if (ShowProgressInCaption && displayMode == ProgressDisplayMode.ProgressDetailed)
          Text = value + "% - " + captionBase;
      });
    }

    public Color GetColor(ProgressColorKind kind)
    {
      return kind == ProgressColorKind.Error ? Color.Red : kind == ProgressColorKind.Success ? Color.Green : SystemColors.WindowText;
    }

    public void AddProcessString(ProcessingString line)
    {
      OnUi(delegate
      {
        ListViewItem item = lines.Items.Add(new string(' ', 4 * line.Indent) + line.Text);
        item.ForeColor = line.Color;
        if (line.Bold)
          item.Font = new Font(lines.Font, FontStyle.Bold);
        if (line.Image != null)
        {
          string key = line.IconKey ?? line.Image.GetHashCode().ToString();
          if (!lines.SmallImageList.Images.ContainsKey(key))
            lines.SmallImageList.Images.Add(key, line.Image);
          item.ImageKey = key;
        }
        item.EnsureVisible();
      });
    }

    public void AddProcessString(string text, CommonIcons icon, Color color)
    {
      Icon image = icon == CommonIcons.Error ? SystemIcons.Error : icon == CommonIcons.Warning ? SystemIcons.Warning : SystemIcons.Information;
      AddProcessString(new ProcessingString(text, image.ToBitmap(), icon.ToString(), color));
    }

    public void RemoveLastProcessString()
    {
      OnUi(delegate
      {
        if (lines.Items.Count > 0)
          lines.Items.RemoveAt(lines.Items.Count - 1);
      });
    }

    /// <summary>Closes the window and empties it for the next job.</summary>
    public void HideAndClear()
    {
      OnUi(delegate
      {
        if (Modal)
          DialogResult = DialogResult.Cancel;
        Hide();
        lines.Items.Clear();
        itemBar.Value = totalBar.Value = 0;
      });
    }

    /// <summary>Shows the window modally over its owner until the job's end closes it or the user does;
    /// the folder is what Open folder opens.</summary>
    public void ShowProgressForm(string outputFolder)
    {
      folder = outputFolder;
      if (!Visible)
        ShowDialog(owner);
    }

    private void OnStopClick(object sender, EventArgs e)
    {
      if (displayMode == ProgressDisplayMode.Completed)
        HideAndClear();
      else if (stopHandler != null)
        stopHandler();
    }

    /// <summary>The user's close box stops a running job; a complete one closes.</summary>
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);
      if (displayMode != ProgressDisplayMode.Completed && e.CloseReason == CloseReason.UserClosing && Visible && DialogResult != DialogResult.Cancel)
      {
        e.Cancel = true;
        OnStopClick(this, EventArgs.Empty);
      }
      else
        lines.Items.Clear();
    }

    /// <summary>Shown is raised at every showing, so that a job can wait for the window each time.</summary>
    protected override void OnShown(EventArgs e)
    {
      shownRaised = true;
      base.OnShown(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);
      if (!Visible)
        shownRaised = false;
      else
        BeginInvoke((MethodInvoker)delegate
        {
          if (!shownRaised)
            OnShown(EventArgs.Empty);
        });
    }

    private void OnUi(MethodInvoker action)
    {
      if (InvokeRequired)
        BeginInvoke(action);
      else
        action();
    }
  }
}

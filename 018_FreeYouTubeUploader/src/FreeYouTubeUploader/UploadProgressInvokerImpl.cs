using AlnoZa.AppFxApi;
using AlnoZa.Utils.WebRelatedTypes;

namespace FreeYouTubeUploader
{
  /// <summary>Shows an upload's progress in the progress window.</summary>
  internal class UploadProgressInvokerImpl
  {
    private IProgressDlg dlg;

    public void UpdateProgress(IProgressDlg dlg, UploadTask task)
    {
      this.dlg = dlg;
      dlg.SetProgress(task.Progress);
    }

    public void Complete()
    {
      if (dlg != null)
        dlg.SetProgress(100);
    }
  }
}

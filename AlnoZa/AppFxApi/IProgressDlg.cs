using System.Drawing;

namespace AlnoZa.AppFxApi
{
  /// <summary>A progress window that a long job reports to; its members may be called from the job's worker thread.</summary>
  public interface IProgressDlg
  {
    void SetProgress(int value);
    void SetTotalProgress(int value);
    void AddProcessString(ProcessingString line);
    void RemoveLastProcessString();
    Color GetColor(ProgressColorKind kind);
    ProgressDisplayMode DisplayMode { get; set; }
    void HideAndClear();
  }
}

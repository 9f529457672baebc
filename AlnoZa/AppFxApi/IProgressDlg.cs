namespace AlnoZa.AppFxApi
{
  /// <summary>A progress window that a long job reports to.</summary>
  public interface IProgressDlg
  {
    void SetProgress(int value);
  }
}

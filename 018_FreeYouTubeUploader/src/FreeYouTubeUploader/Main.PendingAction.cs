using System;

namespace FreeYouTubeUploader
{
  public partial class Main
  {
    /// <summary>An action put off until the window's timer runs it.</summary>
    private sealed class PendingAction
    {
      private readonly Action action;

      public PendingAction(Action action)
      {
        this.action = action;
      }

      public void Run()
      {
        action();
      }
    }
  }
}

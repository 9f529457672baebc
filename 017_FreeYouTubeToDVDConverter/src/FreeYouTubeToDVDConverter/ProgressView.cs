using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;

namespace FreeYouTubeToDVDConverter
{
    /// <summary>The conversion's progress window: the framework's progress window, placed as asked, its caption the program's,
    /// reset for each run; Stop is raised as StopRequested.</summary>
    public class ProgressView : FormProgress
    {
        public event EventHandler StopRequested;

        public ProgressView() : this(new StopRelay())
        {
        }

        private ProgressView(StopRelay relay) : base(relay.Raise, null)
        {
            relay.View = this;
            SetCaptionBase(VersionCommon.WindowCaption, true);
        }

        /// <summary>At (x, y) when useLocation, else at the given start position.</summary>
        public void SetPosition(bool useLocation, FormStartPosition position, int x, int y)
        {
            StartPosition = useLocation ? FormStartPosition.Manual : position;
            if (useLocation)
                Location = new Point(x, y);
        }

        public new void ShowProgressForm(string outputFolder)
        {
            DisplayMode = ProgressDisplayMode.ProgressSimple;
            base.ShowProgressForm(outputFolder);
        }

        private sealed class StopRelay
        {
            public ProgressView View;

            public void Raise()
            {
                View.StopRequested?.Invoke(View, EventArgs.Empty);
            }
        }
    }
}

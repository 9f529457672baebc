/*
 * The constructor of the main window, and the small helpers its files call that no file held:
 * the owner's icon handed to the dialogs, and the completion texts.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.PresetEditor;
using AlnoZa.Resources;
using AlnoZa.Utils;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        /// <summary>The widest text of the duration column.</summary>
        private const string MetricsHeaderSample = "00:00:00";

        public Main()
        {
            InitializeComponent();
            dropTarget = new LayoutAdjuster();
            audioPlayer = new AudioFilePlayer();
            resourceManager = new ResourceManager(typeof(Main));
            appDataPath = appRoamingDir;
            pendingRefresh = true;
            StartUp();
        }

        /// <summary>The window is active when it first shows, as on Windows, so OnAddFiles takes the command
        /// line's files; an X server without a window manager activates no window, so it raises Activated itself.</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Activate();
            if (ActiveForm != this)
                OnActivated(e);
        }

        internal static object GetOwnerStyle(object form)
        {
            return ((Form)form).Icon;
        }

        internal static void ApplyOwnerStyle(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static void ApplyEditorStyle(object editor, object icon)
        {
            ((IPresetEditor)editor).Icon = (Icon)icon;
        }

        private static string GetSuccessLogText()
        {
            return CommonData.ProcessCompletedSuccessfully;
        }

        private static string GetErrorLogText()
        {
            return CommonData.SeeErrorsAbove;
        }

        private static string GetSomeFailedText()
        {
            return CommonData.SomeFilesNotConverted;
        }

        private static string GetAllFailedText()
        {
            return CommonData.NoFileConverted;
        }
    }
}

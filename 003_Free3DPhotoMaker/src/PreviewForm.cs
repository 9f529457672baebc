/*
 * Shows a GdPicture image handle in a borderless, topmost, maximized window that closes and
 * disposes itself on any key press or mouse click inside the viewer.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GdPicture;

namespace Free3DPhotoMaker
{
    public class PreviewForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private GdPicture.GdViewer gdViewer1;

        /// <summary>
        /// InitializeComponent must run before img reaches DisplayFromGdPictureImage, because it
        /// creates gdViewer1 and sets its fit-to-viewer zoom.
        /// </summary>
        public PreviewForm(int img)
        {
            InitializeComponent();
            this.Activate();
            this.gdViewer1.DisplayFromGdPictureImage(img);
        }

        private void InitializeComponent()
        {
            gdViewer1 = new GdPicture.GdViewer();
            SuspendLayout();
            gdViewer1.AnimateGIF = false;
            gdViewer1.BackColor = Color.Black;
            gdViewer1.BackgroundImage = null;
            gdViewer1.BackgroundImageLayout = ImageLayout.None;
            gdViewer1.ContinuousViewMode = true;
            gdViewer1.Cursor = Cursors.Default;
            gdViewer1.DisplayQuality = GdPicture.DisplayQuality.DisplayQualityBicubic;
            gdViewer1.DisplayQualityAuto = false;
            gdViewer1.Dock = DockStyle.Fill;
            gdViewer1.DocumentAlignment = GdPicture.ViewerDocumentAlignment.DocumentAlignmentMiddleCenter;
            gdViewer1.DocumentPosition = GdPicture.ViewerDocumentPosition.DocumentPositionMiddleCenter;
            gdViewer1.EnableMenu = true;
            gdViewer1.EnableMouseWheel = true;
            gdViewer1.ForceScrollBars = false;
            gdViewer1.ForceTemporaryModeForImage = false;
            gdViewer1.ForceTemporaryModeForPDF = false;
            gdViewer1.ForeColor = Color.Black;
            gdViewer1.Gamma = 1f;
            gdViewer1.IgnoreDocumentResolution = false;
            gdViewer1.KeepDocumentPosition = false;
            gdViewer1.Location = new System.Drawing.Point(0, 0);
            gdViewer1.LockViewer = false;
            gdViewer1.MouseButtonForMouseMode = GdPicture.MouseButton.MouseButtonLeft;
            gdViewer1.MouseMode = GdPicture.ViewerMouseMode.MouseModeDefault;
            gdViewer1.MouseWheelMode = GdPicture.ViewerMouseWheelMode.MouseWheelModeZoom;
            gdViewer1.Name = ResourceText.TextLookup.Tsqe2e99g(1380);
            gdViewer1.OptimizeDrawingSpeed = false;
            gdViewer1.PdfDisplayFormField = true;
            gdViewer1.PDFShowDialogForPassword = true;
            gdViewer1.RectBorderColor = Color.Black;
            gdViewer1.RectBorderSize = 1;
            gdViewer1.RectIsEditable = true;
            gdViewer1.RegionsAreEditable = true;
            gdViewer1.ScrollBars = true;
            gdViewer1.ScrollLargeChange = 50;
            gdViewer1.ScrollSmallChange = 1;
            gdViewer1.SilentMode = true;
            gdViewer1.Size = new System.Drawing.Size(284, 262);
            gdViewer1.TabIndex = 0;
            gdViewer1.Zoom = 0.001;
            gdViewer1.ZoomCenterAtMousePosition = false;
            gdViewer1.ZoomMode = GdPicture.ViewerZoomMode.ZoomModeFitToViewer;
            gdViewer1.ZoomStep = 25;
            gdViewer1.KeyDown += new KeyEventHandler(OnViewerKeyDown);
            gdViewer1.MouseClick += new MouseEventHandler(OnViewerMouseClick);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(284, 262);
            StartPosition = FormStartPosition.Manual;
            Controls.Add(gdViewer1);
            FormBorderStyle = FormBorderStyle.None;
            Name = ResourceText.TextLookup.Tsqe2e99g(1414);
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = ResourceText.TextLookup.Tsqe2e99g(1440);
            TopMost = true;
            WindowState = FormWindowState.Maximized;
            ResumeLayout(false);
        }

        private void OnViewerKeyDown(object o, KeyEventArgs args)
        {
            this.Close();
            this.Dispose();
        }

        private void OnViewerMouseClick(object o, MouseEventArgs args)
        {
            this.Close();
            this.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}

// Stand-in for the layered on-screen window that outlines the captured area: a borderless top-most
// form shaped (X SHAPE) as a frame of Weight pixels around the given rectangle, with no input area,
// so clicks and window picks go through it and captures of the rectangle never include it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScreenGrabberCtrl
{
    public class FloatingOSDWindow
    {
        private FrameForm form;

        public int Weight { get; set; } = 3;

        public void Show(int x, int y, int width, int height)
        {
            if (form == null || form.IsDisposed)
                form = new FrameForm();
            form.BackColor = Color.Red;
            form.Bounds = new Rectangle(x - Weight, y - Weight, width + Weight * 2, height + Weight * 2);
            form.Show();
            X11.ShapeAsFrame(form.Handle, form.Width, form.Height, Weight);
        }

        public void Hide()
        {
            if (form != null && !form.IsDisposed)
                form.Hide();
        }

        // releases the window; a later Show makes a new one
        public void Close()
        {
            if (form != null)
                form.Dispose();
            form = null;
        }

        private class FrameForm : Form
        {
            public FrameForm()
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                TopMost = true;
            }

            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }
        }
    }
}

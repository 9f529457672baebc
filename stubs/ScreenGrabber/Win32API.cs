// Stand-in for the user32/gdi32/oleacc declarations the screen grabber calls. On Linux they work on
// X11: the window under a point and the rectangle of the window the user sees there, the cursor image
// (XFixes; icon and bitmap handles are libgdiplus images, as Mono's Icon.FromHandle and
// Image.FromHbitmap expect), the accessible object under a point (X11 has none: the deepest window
// there stands for it). Calls with no equivalent here (device-context blits, PrintWindow) answer
// failure so the caller takes its own fallback.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace ScreenGrabberCtrl
{
    public static class Win32API
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left, top, right, bottom;

            public int Width { get { return right - left; } }

            public int Height { get { return bottom - top; } }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWINFO
        {
            public RECT rcWindow;
            public uint dwStyle;
            public uint cxWindowBorders;
            public uint cyWindowBorders;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct CURSORINFO
        {
            public int cbSize;
            public int flags;
            public IntPtr hCursor;
            public POINT ptScreenPos;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ICONINFO
        {
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        public enum TernaryRasterOperations : uint
        {
            SRCCOPY = 0x00CC0020,
            SRCINVERT = 0x00660046
        }

        private const int CURSOR_SHOWING = 1;

        // icon and bitmap handles handed out here, with the hot spot of each icon
        private static readonly Dictionary<IntPtr, Point> icons = new Dictionary<IntPtr, Point>();
        private static readonly HashSet<IntPtr> bitmaps = new HashSet<IntPtr>();
        private static IntPtr currentCursor = IntPtr.Zero;
        private static ulong currentSerial;
        private static bool xfixes;

        [DllImport("gdiplus")]
        private static extern int GdipDisposeImage(IntPtr image);

        public static IntPtr GetDesktopWindow()
        {
            return X11.Root;
        }

        public static IntPtr WindowFromPoint(Point pt)
        {
            return X11.Display == IntPtr.Zero ? IntPtr.Zero : X11.WindowAt(pt.X, pt.Y);
        }

        // the top-level window that holds hwnd (a Windows Forms window's handle is its inner client window)
        public static bool GetWindowInfo(IntPtr hwnd, ref WINDOWINFO pwi)
        {
            int x, y, width, height, border;
            if (hwnd == IntPtr.Zero || !X11.GetScreenRect(X11.TopLevel(hwnd), out x, out y, out width, out height, out border))
                return false;
            pwi.rcWindow = new RECT { left = x, top = y, right = x + width, bottom = y + height };
            pwi.dwStyle = 0;
            pwi.cxWindowBorders = pwi.cyWindowBorders = (uint)border;
            return true;
        }

        public static bool GetCursorInfo(out CURSORINFO pci)
        {
            pci = new CURSORINFO { cbSize = Marshal.SizeOf(typeof(CURSORINFO)) };
            IntPtr dpy = X11.Display, root, child;
            int x, y, wx, wy, major = 4, minor = 0;
            uint mask;
            if (dpy == IntPtr.Zero || !X11.XQueryPointer(dpy, X11.Root, out root, out child, out x, out y, out wx, out wy, out mask))
                return false;
            pci.ptScreenPos = new POINT { x = x, y = y };
            if (!xfixes)
                xfixes = X11.XFixesQueryVersion(dpy, ref major, ref minor);
            IntPtr p = xfixes ? X11.XFixesGetCursorImage(dpy) : IntPtr.Zero;
            if (p == IntPtr.Zero)
                return true; // position known, cursor image not: flags stay 0 (not showing)
            X11.XFixesCursorImage img = (X11.XFixesCursorImage)Marshal.PtrToStructure(p, typeof(X11.XFixesCursorImage));
            if ((ulong)img.cursor_serial != currentSerial || currentCursor == IntPtr.Zero)
            {
                DestroyIcon(currentCursor);
                using (Bitmap bmp = new Bitmap(img.width, img.height, PixelFormat.Format32bppArgb))
                {
                    // pixels are C longs holding one ARGB value each
                    for (int i = 0; i < img.width * img.height; i++)
                        bmp.SetPixel(i % img.width, i / img.width, Color.FromArgb((int)Marshal.ReadIntPtr(img.pixels, i * IntPtr.Size).ToInt64()));
                    currentCursor = NewIcon(bmp, img.xhot, img.yhot);
                }
                currentSerial = (ulong)img.cursor_serial;
            }
            X11.XFree(p);
            pci.hCursor = currentCursor;
            pci.flags = CURSOR_SHOWING;
            return true;
        }

        public static IntPtr CopyIcon(IntPtr hIcon)
        {
            if (!icons.ContainsKey(hIcon))
                return IntPtr.Zero;
            using (Bitmap bmp = Bitmap.FromHicon(hIcon))
                return NewIcon(bmp, icons[hIcon].X, icons[hIcon].Y);
        }

        public static bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo)
        {
            piconinfo = new ICONINFO();
            if (!icons.ContainsKey(hIcon))
                return false;
            using (Bitmap bmp = Bitmap.FromHicon(hIcon))
            using (Bitmap mask = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb))
            {
                // AND mask: black where the cursor is drawn, white where the screen shows through
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        mask.SetPixel(x, y, bmp.GetPixel(x, y).A > 127 ? Color.Black : Color.White);
                piconinfo.xHotspot = icons[hIcon].X;
                piconinfo.yHotspot = icons[hIcon].Y;
                piconinfo.hbmMask = NewBitmap(mask);
                piconinfo.hbmColor = NewBitmap(bmp);
            }
            return true;
        }

        public static bool DestroyIcon(IntPtr hIcon)
        {
            if (!icons.Remove(hIcon))
                return false;
            if (hIcon == currentCursor)
                currentCursor = IntPtr.Zero;
            return GdipDisposeImage(hIcon) == 0;
        }

        public static bool DeleteObject(IntPtr hObject)
        {
            return bitmaps.Remove(hObject) && GdipDisposeImage(hObject) == 0;
        }

        private static IntPtr NewIcon(Bitmap bmp, int xHot, int yHot)
        {
            IntPtr h = bmp.GetHicon();
            icons[h] = new Point(xHot, yHot);
            return h;
        }

        private static IntPtr NewBitmap(Bitmap bmp)
        {
            IntPtr h = bmp.GetHbitmap();
            bitmaps.Add(h);
            return h;
        }

        // no device contexts to blit between here: these answer failure
        public static IntPtr CreateCompatibleDC(IntPtr hdc)
        {
            return IntPtr.Zero;
        }

        public static IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj)
        {
            return IntPtr.Zero;
        }

        public static bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, TernaryRasterOperations dwRop)
        {
            return false;
        }

        public static bool DeleteDC(IntPtr hdc)
        {
            return false;
        }

        // X keeps no contents of covered windows: the caller copies the screen instead
        public static int PrintWindow(IntPtr hwnd, IntPtr hdcBlt, int nFlags)
        {
            return 0;
        }

        // the object is the deepest window under the point, located at its part inside its top-level window
        public static IntPtr AccessibleObjectFromPoint(POINT pt, out Accessibility.IAccessible ppacc, out object pvarChild)
        {
            IntPtr win = WindowFromPoint(new Point(pt.x, pt.y));
            WINDOWINFO top = new WINDOWINFO();
            int x, y, width, height, border;
            ppacc = null;
            pvarChild = 0;
            if (!GetWindowInfo(win, ref top) || !X11.GetScreenRect(win, out x, out y, out width, out height, out border))
                return new IntPtr(unchecked((int)0x80004005)); // E_FAIL
            ppacc = (Accessibility.IAccessible)new WindowObject(Rectangle.Intersect(new Rectangle(x, y, width, height),
                Rectangle.FromLTRB(top.rcWindow.left, top.rcWindow.top, top.rcWindow.right, top.rcWindow.bottom))).GetTransparentProxy();
            return IntPtr.Zero;
        }

        // an IAccessible that answers accLocation only (Mono's AccessibleObject does not implement it)
        private class WindowObject : RealProxy
        {
            private readonly Rectangle bounds;

            public WindowObject(Rectangle bounds) : base(typeof(Accessibility.IAccessible))
            {
                this.bounds = bounds;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                if (call.MethodName != "accLocation")
                    return new ReturnMessage(new NotSupportedException(call.MethodName), call);
                object[] location = { bounds.X, bounds.Y, bounds.Width, bounds.Height, call.Args[4] };
                return new ReturnMessage(null, location, location.Length, call.LogicalCallContext, call);
            }
        }
    }
}

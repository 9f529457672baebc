// Stand-in support: the X11 calls (libX11, libXext's SHAPE, libXfixes) through which the Win32API,
// User32, InterceptMouse and FloatingOSDWindow stand-ins do their work on Linux. Own connection to $DISPLAY.
using System;
using System.Runtime.InteropServices;

namespace ScreenGrabberCtrl
{
    internal static class X11
    {
        private static IntPtr display;

        public static IntPtr Display
        {
            get
            {
                if (display == IntPtr.Zero)
                    display = XOpenDisplay(null);
                return display;
            }
        }

        public static IntPtr Root
        {
            get { return Display == IntPtr.Zero ? IntPtr.Zero : XDefaultRootWindow(Display); }
        }

        // the deepest mapped window at a screen point, as the server routes the pointer there
        public static IntPtr WindowAt(int x, int y)
        {
            IntPtr win = Root, child;
            int cx, cy;
            while (win != IntPtr.Zero && XTranslateCoordinates(Display, Root, win, x, y, out cx, out cy, out child) && child != IntPtr.Zero)
                win = child;
            return win;
        }

        // the screen rectangle of a window's inside, and its border width
        public static bool GetScreenRect(IntPtr win, out int x, out int y, out int width, out int height, out int border)
        {
            IntPtr root, child;
            int wx, wy, depth;
            x = y = width = height = border = 0;
            if (Display == IntPtr.Zero || XGetGeometry(Display, win, out root, out wx, out wy, out width, out height, out border, out depth) == 0)
                return false;
            return XTranslateCoordinates(Display, win, Root, 0, 0, out x, out y, out child);
        }

        // frame-shaped outline with no input area, so clicks and window picks go through it
        public static void ShapeAsFrame(IntPtr win, int width, int height, int weight)
        {
            win = TopLevel(win);
            XRectangle[] frame = {
                new XRectangle(0, 0, width, weight), new XRectangle(0, height - weight, width, weight),
                new XRectangle(0, 0, weight, height), new XRectangle(width - weight, 0, weight, height) };
            XShapeCombineRectangles(Display, win, ShapeBounding, 0, 0, frame, frame.Length, ShapeSet, 0);
            XShapeCombineRectangles(Display, win, ShapeInput, 0, 0, new XRectangle[0], 0, ShapeSet, 0);
            XRaiseWindow(Display, win);
            XFlush(Display);
        }

        // the child of the root that holds a window (Mono's form handle is its inner client window)
        public static IntPtr TopLevel(IntPtr win)
        {
            IntPtr root, parent, children;
            int n;
            while (XQueryTree(Display, win, out root, out parent, out children, out n) != 0)
            {
                if (children != IntPtr.Zero)
                    XFree(children);
                if (parent == root || parent == IntPtr.Zero)
                    break;
                win = parent;
            }
            return win;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct XRectangle
        {
            public short x, y;
            public ushort width, height;

            public XRectangle(int x, int y, int width, int height)
            {
                this.x = (short)x;
                this.y = (short)y;
                this.width = (ushort)Math.Max(width, 0);
                this.height = (ushort)Math.Max(height, 0);
            }
        }

        // XFixesCursorImage
        [StructLayout(LayoutKind.Sequential)]
        public struct XFixesCursorImage
        {
            public short x, y;
            public ushort width, height, xhot, yhot;
            public UIntPtr cursor_serial;
            public IntPtr pixels;
        }

        public const int ShapeBounding = 0, ShapeInput = 2, ShapeSet = 0;
        public const int ButtonPress = 4, ButtonRelease = 5;
        public const int AsyncPointer = 0, ReplayPointer = 2, GrabModeSync = 0, GrabModeAsync = 1;
        public const uint AnyButton = 0, AnyModifier = 1 << 15, ButtonPressMask = 1 << 2, ButtonReleaseMask = 1 << 3;

        [DllImport("libX11.so.6")] public static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] public static extern IntPtr XDefaultRootWindow(IntPtr dpy);
        [DllImport("libX11.so.6")] public static extern bool XTranslateCoordinates(IntPtr dpy, IntPtr src, IntPtr dest, int x, int y, out int dx, out int dy, out IntPtr child);
        [DllImport("libX11.so.6")] public static extern int XQueryTree(IntPtr dpy, IntPtr win, out IntPtr root, out IntPtr parent, out IntPtr children, out int n);
        [DllImport("libX11.so.6")] public static extern int XGetGeometry(IntPtr dpy, IntPtr d, out IntPtr root, out int x, out int y, out int width, out int height, out int border, out int depth);
        [DllImport("libX11.so.6")] public static extern bool XQueryPointer(IntPtr dpy, IntPtr win, out IntPtr root, out IntPtr child, out int rootX, out int rootY, out int winX, out int winY, out uint mask);
        [DllImport("libX11.so.6")] public static extern int XQueryKeymap(IntPtr dpy, byte[] keys);
        [DllImport("libX11.so.6")] public static extern byte XKeysymToKeycode(IntPtr dpy, IntPtr keysym);
        [DllImport("libX11.so.6")] public static extern int XGrabButton(IntPtr dpy, uint button, uint modifiers, IntPtr win, bool ownerEvents, uint mask, int pointerMode, int keyboardMode, IntPtr confineTo, IntPtr cursor);
        [DllImport("libX11.so.6")] public static extern int XUngrabButton(IntPtr dpy, uint button, uint modifiers, IntPtr win);
        [DllImport("libX11.so.6")] public static extern int XUngrabPointer(IntPtr dpy, IntPtr time);
        [DllImport("libX11.so.6")] public static extern int XAllowEvents(IntPtr dpy, int mode, IntPtr time);
        [DllImport("libX11.so.6")] public static extern int XPending(IntPtr dpy);
        [DllImport("libX11.so.6")] public static extern int XNextEvent(IntPtr dpy, IntPtr ev);
        [DllImport("libX11.so.6")] public static extern int XRaiseWindow(IntPtr dpy, IntPtr win);
        [DllImport("libX11.so.6")] public static extern int XFlush(IntPtr dpy);
        [DllImport("libX11.so.6")] public static extern int XSync(IntPtr dpy, bool discard);
        [DllImport("libX11.so.6")] public static extern int XFree(IntPtr data);
        [DllImport("libXext.so.6")] public static extern void XShapeCombineRectangles(IntPtr dpy, IntPtr win, int kind, int x, int y, XRectangle[] rects, int n, int op, int ordering);
        [DllImport("libXfixes.so.3")] public static extern bool XFixesQueryVersion(IntPtr dpy, ref int major, ref int minor);
        [DllImport("libXfixes.so.3")] public static extern IntPtr XFixesGetCursorImage(IntPtr dpy);
    }
}

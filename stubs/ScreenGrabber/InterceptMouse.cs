// Stand-in for the low-level mouse hook (SetWindowsHookEx WH_MOUSE_LL) the window pick uses: a passive
// grab of the pointer buttons on the X root window. Each press or release goes to MouseProc first;
// a non-zero answer eats it, otherwise it is replayed to the window under the pointer.
using AlnoZa.Utils;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AlnoZa.AppFxApi;

namespace ScreenGrabberCtrl
{
    public class InterceptMouse
    {
        public delegate IntPtr LowLevelMouseProc(int nCode, IntPtr wParam, IntPtr lParam);

        private const int WM_LBUTTONDOWN = 0x0201, WM_RBUTTONDOWN = 0x0204, WM_MBUTTONDOWN = 0x0207, WM_MOUSEWHEEL = 0x020A;

        private readonly ILogWriter log;
        private readonly Timer pump = new Timer();
        private IntPtr ev = IntPtr.Zero;
        private bool hooked;

        public InterceptMouse(ILogWriter log)
        {
            this.log = log;
            pump.Interval = 10;
            pump.Tick += delegate { Dispatch(); };
        }

        public LowLevelMouseProc MouseProc { get; set; }

        public void Init()
        {
            IntPtr dpy = X11.Display;
            if (hooked)
                return;
            if (dpy == IntPtr.Zero)
            {
                log.Error("InterceptMouse: no X display to hook");
                return;
            }
            if (ev == IntPtr.Zero)
                ev = Marshal.AllocHGlobal(192); // sizeof(XEvent)
            X11.XGrabButton(dpy, X11.AnyButton, X11.AnyModifier, X11.Root, false, X11.ButtonPressMask | X11.ButtonReleaseMask,
                X11.GrabModeSync, X11.GrabModeAsync, IntPtr.Zero, IntPtr.Zero);
            X11.XSync(dpy, false);
            hooked = true;
            pump.Start();
        }

        // unhooks; the next pick sets MouseProc and calls Init again
        public void DeInit()
        {
            pump.Stop();
            MouseProc = null;
            if (!hooked)
                return;
            hooked = false;
            X11.XUngrabButton(X11.Display, X11.AnyButton, X11.AnyModifier, X11.Root);
            X11.XUngrabPointer(X11.Display, IntPtr.Zero);
            X11.XSync(X11.Display, false);
        }

        // the end of the hook chain: nothing else to call, the event goes on
        public IntPtr NextHook(int nCode, IntPtr wParam, IntPtr lParam)
        {
            return IntPtr.Zero;
        }

        private void Dispatch()
        {
            IntPtr dpy = X11.Display;
            while (hooked && X11.XPending(dpy) > 0)
            {
                X11.XNextEvent(dpy, ev);
                int type = Marshal.ReadInt32(ev);
                if (type != X11.ButtonPress && type != X11.ButtonRelease)
                    continue;
                int button = Marshal.ReadInt32(ev, 84); // XButtonEvent.button
                int msg = button == 1 ? WM_LBUTTONDOWN : button == 3 ? WM_RBUTTONDOWN : button == 2 ? WM_MBUTTONDOWN : WM_MOUSEWHEEL;
                if (type == X11.ButtonRelease && msg != WM_MOUSEWHEEL)
                    msg++; // the matching WM_xBUTTONUP
                LowLevelMouseProc proc = MouseProc;
                IntPtr eaten = proc != null ? proc(0, (IntPtr)msg, IntPtr.Zero) : IntPtr.Zero;
                if (hooked)
                    X11.XAllowEvents(dpy, eaten != IntPtr.Zero ? X11.AsyncPointer : X11.ReplayPointer, IntPtr.Zero);
            }
            if (hooked)
                X11.XFlush(dpy);
        }
    }
}

// Stand-in for the user32 key-state call the screen grabber makes (Esc cancels a pick): reads the
// keyboard's state from the X server.
using System;

namespace ScreenGrabberCtrl
{
    public static class User32
    {
        private const int VK_ESCAPE = 27;
        private const int XK_Escape = 0xff1b;

        // high bit set while the key is down
        public static short GetKeyState(int nVirtKey)
        {
            IntPtr dpy = X11.Display;
            if (nVirtKey != VK_ESCAPE || dpy == IntPtr.Zero)
                return 0;
            byte[] keys = new byte[32];
            X11.XQueryKeymap(dpy, keys);
            int code = X11.XKeysymToKeycode(dpy, (IntPtr)XK_Escape);
            return (keys[code / 8] & (1 << (code % 8))) != 0 ? unchecked((short)0x8000) : (short)0;
        }
    }
}

/*
 * Passes playlist progress and completion callbacks from _IVideoPlaylistEvents to delegates held
 * in public fields, and ignores any callback whose field is null.
 */
namespace AlnoZa.GarreVik
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IVideoPlaylistEvents_SinkHelper : _IVideoPlaylistEvents
    {
        public _IVideoPlaylistEvents_ProgressEventHandler m_ProgressDelegate;
        public _IVideoPlaylistEvents_CompleteEventHandler m_CompleteDelegate;
        public int m_dwCookie;
        /// <summary>
        /// Forwards a unchanged; with no delegate set, the call is dropped.
        /// </summary>
        public void Progress(int a)
        {
            if (this.m_ProgressDelegate != null)
            {
                this.m_ProgressDelegate(a);
                return;
            }
            return;
        }        

        public void Complete()
        {
            if (this.m_CompleteDelegate != null)
            {
                this.m_CompleteDelegate();
                return;
            }
            return;
        }

        /// <summary>
        /// Only this assembly can construct it; the cookie starts at 0 and both delegates stay
        /// unset until assigned.
        /// </summary>
        internal _IVideoPlaylistEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ProgressDelegate = null;
            this.m_CompleteDelegate = null;
        }
    }
}

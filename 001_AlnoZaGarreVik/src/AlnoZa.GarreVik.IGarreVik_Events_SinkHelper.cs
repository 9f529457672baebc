/*
 * Does the same forwarding as the playlist sink, but for IGarreVik_Events callbacks: each one
 * reaches its delegate field only when that field is set.
 */
namespace AlnoZa.GarreVik
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class IGarreVik_Events_SinkHelper : IGarreVik_Events
    {
        public IGarreVik_Events_ProgressEventHandler m_ProgressDelegate;
        public IGarreVik_Events_CompleteEventHandler m_CompleteDelegate;
        public int m_dwCookie;
        /// <summary>
        /// Passes the progress value a through as is; a null delegate makes this a no-op.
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
        /// The cookie starts at 0 and no handlers are set, so every callback is ignored until the
        /// public fields are assigned.
        /// </summary>
        internal IGarreVik_Events_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ProgressDelegate = null;
            this.m_CompleteDelegate = null;
        }
    }
}

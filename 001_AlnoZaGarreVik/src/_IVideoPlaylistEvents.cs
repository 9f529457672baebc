/*
 * Declares the dispatch-only callback interface that the COM playlist object raises its events
 * through, together with the delegate shapes that managed code uses to subscribe.
 */
namespace AlnoZa.GarreVik {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("6C941808-12ED-4FC5-9147-16D21D265BD1")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IVideoPlaylistEvents {
        
        /// <summary>
        /// Dispatch calls arrive by DispId rather than by name, so a sink must answer 1 as Progress
        /// and 2 as Complete.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Progress([In] int Value);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Complete();
    }
    
    [ComVisible(false)]
    public delegate void _IVideoPlaylistEvents_ProgressEventHandler([In] int Value);
    
    [ComVisible(false)]
    public delegate void _IVideoPlaylistEvents_CompleteEventHandler();
}

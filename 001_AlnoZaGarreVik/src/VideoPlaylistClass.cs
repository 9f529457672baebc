/*
 * Wraps a COM playlist object whose member bodies are native: new VideoPlaylistClass() creates the
 * coclass by this Guid, and strings cross the boundary as BSTRs. A caller opens a URL, can then
 * wait for the open to finish, and receives Progress and Complete notifications through the event
 * interface. Object-wide proxy settings and named string properties sit beside per-entry variants
 * that take a uint playlist index. Error codes and messages are read back after a call, and
 * ToInternalErrorCode turns a raw uint code into a TInternalErrorCode.
 */
namespace AlnoZa.GarreVik {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("799FF7A5-2219-4894-B4DF-24FE88705222")]
    [ComSourceInterfaces("AlnoZa.GarreVik._IVideoPlaylistEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport()]
    public class VideoPlaylistClass : IVideoPlaylist, VideoPlaylist, _IVideoPlaylistEvents_Event {
        /// <summary>
        /// Attaching a handler subscribes to the COM event source; Progress delivers an int Value,
        /// and Complete carries no data.
        /// </summary>
        public virtual extern event _IVideoPlaylistEvents_ProgressEventHandler Progress;
        public virtual extern event _IVideoPlaylistEvents_CompleteEventHandler Complete;
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Open([In] [MarshalAs(UnmanagedType.BStr)] string sURL);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern uint OpenEx([In] [MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Close();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void WaitForOpenComplete();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void SetProxy([In] [MarshalAs(UnmanagedType.BStr)] string Server, [In] int Port, [In] [MarshalAs(UnmanagedType.BStr)] string Login, [In] [MarshalAs(UnmanagedType.BStr)] string Password);
        
        /// <summary>
        /// This method takes the same four arguments as SetProxy plus a TProxyType, so the protocol
        /// can be named; SetProxy has no way to state it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void SetProxyEx([In] [MarshalAs(UnmanagedType.BStr)] string Server, [In] int Port, [In] [MarshalAs(UnmanagedType.BStr)] string Login, [In] [MarshalAs(UnmanagedType.BStr)] string Password, [In] TProxyType nProxyType);
        
        /// <summary>
        /// A raw uint, such as the result of OpenEx or of GetLastErrorCode, can be passed here to
        /// get its TInternalErrorCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(60)]
        public virtual extern TInternalErrorCode ToInternalErrorCode([In] uint nErrorCode);
        
        /// <summary>
        /// Properties are keyed by a string name and hold string values, and GetProperty reads a
        /// value back by the same name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(220)]
        public virtual extern void SetProperty([In] [MarshalAs(UnmanagedType.BStr)] string bstrName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(221)]
        public virtual extern string GetProperty([In] [MarshalAs(UnmanagedType.BStr)] string bstrName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(320)]
        public virtual extern uint GetLastErrorCode();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(321)]
        public virtual extern string GetLastErrorMessage();
        
        /// <summary>
        /// This is the per-entry form of SetProperty, limited to the item at nPlaylistItemIndex;
        /// each per-entry DispId is the object-wide one plus 200, so 220 becomes 420 and 221
        /// becomes 421.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(420)]
        public virtual extern void SetPropertyForPlaylistItem([In] uint nPlaylistItemIndex, [In] [MarshalAs(UnmanagedType.BStr)] string bstrName, [In] [MarshalAs(UnmanagedType.BStr)] string bstrValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(421)]
        public virtual extern string GetPropertyForPlaylistItem([In] uint nPlaylistItemIndex, [In] [MarshalAs(UnmanagedType.BStr)] string bstrName);
        
        /// <summary>
        /// This is the per-entry counterpart of GetLastErrorCode, following the same rule: 320 +
        /// 200 gives 520.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(520)]
        public virtual extern uint GetLastErrorCodeForPlaylistItem([In] uint nPlaylistItemIndex);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(521)]
        public virtual extern string GetLastErrorMessageForPlaylistItem([In] uint nPlaylistItemIndex);
    }
}

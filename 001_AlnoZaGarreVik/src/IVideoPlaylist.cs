namespace AlnoZa.GarreVik
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>The playlist engine's interface, as VideoPlaylistClass implements it.</summary>
    [ComImport, Guid("4F3C2B1A-6E5D-4A9B-8C7D-2E1F0A9B8C7D")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IVideoPlaylist
    {
        [DispId(1)] void Open([In, MarshalAs(UnmanagedType.BStr)] string sURL);
        [DispId(2)] uint OpenEx([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [DispId(3)] void Close();
        [DispId(4)] void WaitForOpenComplete();
        [DispId(5)] void SetProxy([In, MarshalAs(UnmanagedType.BStr)] string Server, [In] int Port, [In, MarshalAs(UnmanagedType.BStr)] string Login, [In, MarshalAs(UnmanagedType.BStr)] string Password);
        [DispId(6)] void SetProxyEx([In, MarshalAs(UnmanagedType.BStr)] string Server, [In] int Port, [In, MarshalAs(UnmanagedType.BStr)] string Login, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In] TProxyType nProxyType);
        [DispId(60)] TInternalErrorCode ToInternalErrorCode([In] uint nErrorCode);
        [DispId(220)] void SetProperty([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        [DispId(221)] [return: MarshalAs(UnmanagedType.BStr)] string GetProperty([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(320)] uint GetLastErrorCode();
        [DispId(321)] [return: MarshalAs(UnmanagedType.BStr)] string GetLastErrorMessage();
        [DispId(420)] void SetPropertyForPlaylistItem([In] uint nPlaylistItemIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        [DispId(421)] [return: MarshalAs(UnmanagedType.BStr)] string GetPropertyForPlaylistItem([In] uint nPlaylistItemIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(520)] uint GetLastErrorCodeForPlaylistItem([In] uint nPlaylistItemIndex);
        [DispId(521)] [return: MarshalAs(UnmanagedType.BStr)] string GetLastErrorMessageForPlaylistItem([In] uint nPlaylistItemIndex);
    }

    /// <summary>The playlist's coclass interface: the methods and the events together.</summary>
    [ComImport, Guid("4F3C2B1A-6E5D-4A9B-8C7D-2E1F0A9B8C7D"), CoClass(typeof(VideoPlaylistClass))]
    public interface VideoPlaylist : IVideoPlaylist, _IVideoPlaylistEvents_Event
    {
    }

    /// <summary>The .NET events that stand for _IVideoPlaylistEvents.</summary>
    [ComVisible(false), ComEventInterface(typeof(_IVideoPlaylistEvents), typeof(_IVideoPlaylistEvents_EventProvider))]
    public interface _IVideoPlaylistEvents_Event
    {
        event _IVideoPlaylistEvents_ProgressEventHandler Progress;
        event _IVideoPlaylistEvents_CompleteEventHandler Complete;
    }
}

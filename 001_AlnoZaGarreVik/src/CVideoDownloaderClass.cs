/*
 * Wraps a registered COM class so .NET code can create it, call it and receive its events.
 * Constructing the class with new activates the COM class registered under the GUID below, and
 * every extern member forwards to that COM object through interop rather than running managed
 * code. Strings cross the boundary as BSTRs, and the item getters each take an index. Progress and
 * Complete arrive through the event source interface named in ComSourceInterfaces.
 */
namespace AlnoZa.GarreVik
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so callers see this type only
    /// through the interfaces it lists, and the COM object reaches it only through those
    /// interfaces.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("221ED0C5-9A7A-40B3-AB65-A6421CE826A4")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport, ComSourceInterfaces(typeof(IGarreVik_Events))]
    public class CVideoDownloaderClass : IGarreVik, CVideoDownloader, IGarreVik_Events_Event
    {
        /// <summary>
        /// Adding or removing a handler here subscribes to, or unsubscribes from, the COM object's
        /// IGarreVik_Events connection point through the runtime; no managed code raises these
        /// events.
        /// </summary>
        public virtual extern event IGarreVik_Events_ProgressEventHandler Progress;
        public virtual extern event IGarreVik_Events_CompleteEventHandler Complete;
        /// <summary>
        /// Each DispId must match the dispatch id the COM type library assigns to the member;
        /// changing one would send late-bound calls to the wrong method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern TGeneralUrlInfo GetGeneralInfoAboutUrl([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Open([In, MarshalAs(UnmanagedType.BStr)] string sURL);
        /// <summary>
        /// OpenEx and OpenFast take the same BSTR argument as Open but also return a uint, which
        /// Open does not.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern uint OpenEx([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern uint OpenFast([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void Save([In, MarshalAs(UnmanagedType.BStr)] string sPATH, [In] uint ulItem);
        /// <summary>
        /// ulItem is an index chosen by the caller; the wrapper does no range check, so any bounds
        /// rule is enforced on the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void SaveByRules([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void WaitForSaveEnd([In] int Timeout);
        /// <summary>
        /// Timeout is a signed int passed through unchanged, so negative values reach the COM
        /// object as they are.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void Pause();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void Resume([In] bool Async);
        /// <summary>
        /// Async is a managed bool; in COM interop it is marshaled as a VARIANT_BOOL by default
        /// unless another MarshalAs is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern void Stop();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void SetProxy([In, MarshalAs(UnmanagedType.BStr)] string Server, [In] int Port, [In, MarshalAs(UnmanagedType.BStr)] string Login, [In, MarshalAs(UnmanagedType.BStr)] string Password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void SetProxyEx([In, MarshalAs(UnmanagedType.BStr)] string Server, [In] int Port, [In, MarshalAs(UnmanagedType.BStr)] string Login, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In] TProxyType nProxyType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1f)]
        public virtual extern uint get_Width([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x20)]
        public virtual extern uint get_Height([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x21)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_URL([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x22)]
        public virtual extern TDVSMediaFormatType get_MediaFormat([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x23)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_UploadedByUser([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x24)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Artist([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x25)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Category([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x26)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Tags([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_Description([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(40)]
        public virtual extern long get_NumberOfViews([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x29)]
        public virtual extern long get_NumberOfUsersWhoLike([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2a)]
        public virtual extern long get_NumberOfUsersWhoNotLike([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2b)]
        public virtual extern TItemDate get_UploadedDate([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2c)]
        public virtual extern TPastTime get_DateOfAddingIntoList([In] uint nItemIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(50)]
        public virtual extern TInternalErrorCode ToInternalErrorCode([In] uint nErrorCode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(120)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetNormalizedUrl();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x79)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ParseUrlFromText([In, MarshalAs(UnmanagedType.BStr)] string bstrText);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x7a)]
        public virtual extern bool ValidateUrl([In, MarshalAs(UnmanagedType.BStr)] string sURL);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x7b)]
        public virtual extern bool ValidateHttpUrl([In, MarshalAs(UnmanagedType.BStr)] string sURL);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x7c)]
        public virtual extern bool ValidateTextWithUrl([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x7d)]
        public virtual extern URLType ParseUrlType([In, MarshalAs(UnmanagedType.BStr)] string strUrl);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(220)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetProperty([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xdd)]
        public virtual extern void SetProperty([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(320)]
        public virtual extern uint GetLastErrorCode();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x141)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastErrorMessage();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(420)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetPropertyForFile([In] uint nFileIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1a5)]
        public virtual extern void SetPropertyForFile([In] uint nFileIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(520)]
        public virtual extern uint GetLastErrorCodeForFile([In] uint nFileIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x209)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastErrorMessageForFile([In] uint nFileIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(720)]
        public virtual extern uint GetNumberOfThreadsToDownload();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2d1)]
        public virtual extern uint GetMaxNumberOfThreadsToDownload();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x2d2)]
        public virtual extern void SetNumberOfThreadsToDownload([In] uint nNumberOfThreads);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x320)]
        public virtual extern TDownloadStatistic GetDownloadStatistic();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(900)]
        public virtual extern uint GetNumberOfRulesToDownload();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x385)]
        public virtual extern void GetRuleToDownload([In] uint nItemIndex, out TDVSMediaFormatType pnMediaFormat, out uint pnFrameWidth, out uint pnFrameHeight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x386)]
        public virtual extern void AddRuleToDownload([In] TDVSMediaFormatType nMediaFormat, [In] uint nFrameWidth, [In] uint nFrameHeight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x387)]
        public virtual extern void ClearRulesToDownload();
    }
}

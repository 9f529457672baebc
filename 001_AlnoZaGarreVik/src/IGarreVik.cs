namespace AlnoZa.GarreVik
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>The download engine's interface, as CVideoDownloaderClass implements it.</summary>
    [ComImport, Guid("9B0A5E4C-3D52-4C7B-8E27-1F4B6D2A7C10")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IGarreVik
    {
        [DispId(1)] TGeneralUrlInfo GetGeneralInfoAboutUrl([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [DispId(2)] void Open([In, MarshalAs(UnmanagedType.BStr)] string sURL);
        [DispId(3)] uint OpenEx([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [DispId(4)] uint OpenFast([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [DispId(5)] void Save([In, MarshalAs(UnmanagedType.BStr)] string sPATH, [In] uint ulItem);
        [DispId(6)] void SaveByRules([In, MarshalAs(UnmanagedType.BStr)] string bstrPath);
        [DispId(7)] void WaitForSaveEnd([In] int Timeout);
        [DispId(8)] void Pause();
        [DispId(9)] void Resume([In] bool Async);
        [DispId(10)] void Stop();
        [DispId(11)] void SetProxy([In, MarshalAs(UnmanagedType.BStr)] string Server, [In] int Port, [In, MarshalAs(UnmanagedType.BStr)] string Login, [In, MarshalAs(UnmanagedType.BStr)] string Password);
        [DispId(12)] void SetProxyEx([In, MarshalAs(UnmanagedType.BStr)] string Server, [In] int Port, [In, MarshalAs(UnmanagedType.BStr)] string Login, [In, MarshalAs(UnmanagedType.BStr)] string Password, [In] TProxyType nProxyType);
        [DispId(0x1f)] uint get_Width([In] uint nItemIndex);
        [DispId(0x20)] uint get_Height([In] uint nItemIndex);
        [DispId(0x21)] [return: MarshalAs(UnmanagedType.BStr)] string get_URL([In] uint nItemIndex);
        [DispId(0x22)] TDVSMediaFormatType get_MediaFormat([In] uint nItemIndex);
        [DispId(0x23)] [return: MarshalAs(UnmanagedType.BStr)] string get_UploadedByUser([In] uint nItemIndex);
        [DispId(0x24)] [return: MarshalAs(UnmanagedType.BStr)] string get_Artist([In] uint nItemIndex);
        [DispId(0x25)] [return: MarshalAs(UnmanagedType.BStr)] string get_Category([In] uint nItemIndex);
        [DispId(0x26)] [return: MarshalAs(UnmanagedType.BStr)] string get_Tags([In] uint nItemIndex);
        [DispId(0x27)] [return: MarshalAs(UnmanagedType.BStr)] string get_Description([In] uint nItemIndex);
        [DispId(40)] long get_NumberOfViews([In] uint nItemIndex);
        [DispId(0x29)] long get_NumberOfUsersWhoLike([In] uint nItemIndex);
        [DispId(0x2a)] long get_NumberOfUsersWhoNotLike([In] uint nItemIndex);
        [DispId(0x2b)] TItemDate get_UploadedDate([In] uint nItemIndex);
        [DispId(0x2c)] TPastTime get_DateOfAddingIntoList([In] uint nItemIndex);
        [DispId(50)] TInternalErrorCode ToInternalErrorCode([In] uint nErrorCode);
        [DispId(120)] [return: MarshalAs(UnmanagedType.BStr)] string GetNormalizedUrl();
        [DispId(0x79)] [return: MarshalAs(UnmanagedType.BStr)] string ParseUrlFromText([In, MarshalAs(UnmanagedType.BStr)] string bstrText);
        [DispId(0x7a)] bool ValidateUrl([In, MarshalAs(UnmanagedType.BStr)] string sURL);
        [DispId(0x7b)] bool ValidateHttpUrl([In, MarshalAs(UnmanagedType.BStr)] string sURL);
        [DispId(0x7c)] bool ValidateTextWithUrl([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        [DispId(0x7d)] URLType ParseUrlType([In, MarshalAs(UnmanagedType.BStr)] string strUrl);
        [DispId(220)] [return: MarshalAs(UnmanagedType.BStr)] string GetProperty([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(0xdd)] void SetProperty([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        [DispId(320)] uint GetLastErrorCode();
        [DispId(0x141)] [return: MarshalAs(UnmanagedType.BStr)] string GetLastErrorMessage();
        [DispId(420)] [return: MarshalAs(UnmanagedType.BStr)] string GetPropertyForFile([In] uint nFileIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [DispId(0x1a5)] void SetPropertyForFile([In] uint nFileIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        [DispId(520)] uint GetLastErrorCodeForFile([In] uint nFileIndex);
        [DispId(0x209)] [return: MarshalAs(UnmanagedType.BStr)] string GetLastErrorMessageForFile([In] uint nFileIndex);
        [DispId(720)] uint GetNumberOfThreadsToDownload();
        [DispId(0x2d1)] uint GetMaxNumberOfThreadsToDownload();
        [DispId(0x2d2)] void SetNumberOfThreadsToDownload([In] uint nNumberOfThreads);
        [DispId(0x320)] TDownloadStatistic GetDownloadStatistic();
        [DispId(900)] uint GetNumberOfRulesToDownload();
        [DispId(0x385)] void GetRuleToDownload([In] uint nItemIndex, out TDVSMediaFormatType pnMediaFormat, out uint pnFrameWidth, out uint pnFrameHeight);
        [DispId(0x386)] void AddRuleToDownload([In] TDVSMediaFormatType nMediaFormat, [In] uint nFrameWidth, [In] uint nFrameHeight);
        [DispId(0x387)] void ClearRulesToDownload();
    }

    /// <summary>The engine's coclass interface: the methods and the events together.</summary>
    [ComImport, Guid("9B0A5E4C-3D52-4C7B-8E27-1F4B6D2A7C10"), CoClass(typeof(CVideoDownloaderClass))]
    public interface CVideoDownloader : IGarreVik, IGarreVik_Events_Event
    {
    }
}

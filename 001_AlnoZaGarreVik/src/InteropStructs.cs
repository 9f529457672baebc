namespace AlnoZa.GarreVik
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>What the engine knows of a URL before opening it.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct TGeneralUrlInfo
    {
        public URLType nUrlType;
        public uint nNumberOfItems;
    }

    /// <summary>A calendar date of an item.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct TItemDate
    {
        public uint nYear;
        public uint nMonth;
        public uint nDay;
    }

    /// <summary>Bytes downloaded so far and in all.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct TDownloadStatistic
    {
        public long nBytesDownloaded;
        public long nBytesTotal;
    }

    /// <summary>The media container an item comes in.</summary>
    public enum TDVSMediaFormatType
    {
        MEDIA_FORMAT_UNKNOWN = 0,
        MEDIA_FORMAT_FLV = 1,
        MEDIA_FORMAT_MP4 = 2,
        MEDIA_FORMAT_WEBM = 3,
    }

    /// <summary>The engine's error codes, each with its own meaning.</summary>
    public enum TInternalErrorCode
    {
        INTERNAL_ERROR_NONE = 0,
        INTERNAL_ERROR_INVALID_URL = 1,
        INTERNAL_ERROR_NETWORK = 2,
        INTERNAL_ERROR_FILE_WRITE = 3,
        INTERNAL_ERROR_CANCELLED = 4,
    }
}

namespace FreeYouTubeToDVDConverter
{
    /// <summary>The program's own texts (not in the first commit; written here in English).</summary>
    internal static class StringResources
    {
        public static string AddWholePlaylistQuestion => "This video is part of a playlist. Add the whole playlist?";
        public static string AlreadyAdded => "is already in the list.";
        public static string DontAskAgain => "Don't ask again";
        public static string DVDVideoCreation => "Creating the DVD video...";
        public static string Information => "Information";
        public static string NoMoreTasks => "There is nothing to convert.";
        public static string NotSpaceOnDVDDisc => "The videos may not fit on one DVD. Continue?";
        public static string SomeURLsNotOpen => "Some links could not be opened.";
        public static string TurnOffProxy => "Turn off the proxy and try again?";
        public static string VIDEO_TSExists => "The output folder already holds a VIDEO_TS folder. Overwrite it?";
        public static string Videos => "videos";
        public static string Warning => "Warning";
    }

    internal static class VersionCommon
    {
        /// <summary>The program's name as the window captions show it.</summary>
        public static string WindowCaption => AlnoZa.Utils.Programs.GetHumanName(typeof(VersionCommon).Assembly.GetName().Name);
    }
}

namespace AlnoZa.Resources
{
  /// <summary>The suite's shared user-visible texts.</summary>
  public static class CommonData
  {
    public static string InvalidLoginPassword => "Invalid login or password.";
    public static string FileTooLarge => "The file is too large.";
    public static string VideoFileSizeExceedsLimits => "The video file size exceeds the limits.";
    public static string ConnectionError => "Connection error.";
    public static string Cancelled => "Cancelled.";
    public static string UnsupportedFileFormat => "Unsupported file format.";
    public static string Uploading => "Uploading";
    public static string TagLengthCannotBe => "A tag's length cannot be less than {0} or more than {1} characters: {2}";
    public static string ATagCannotContain => "A tag cannot contain the characters {0}: {1}";
    public static string WrongTag => "Wrong tag";
    public static string TagCreationHints => "Separate tags with commas.";
    public static string FilesNotOpened => "These files could not be opened:";
    public static string Stop => "Stop";
    public static string ProcessCompletedSuccessfully => "The process completed successfully.";
    public static string CancelProcess => "The process was cancelled.";
    public static string CannotAccessYouTube => "Cannot reach the video site.";
    public static string CannotResolveYouTubeLink => "The link could not be resolved.";
    public static string CheckInternetConnection => "Please check your Internet connection.";
    public static string Confirm => "Confirm";
    public static string ConversionCompleteSuccessful => "Conversion completed successfully.";
    public static string ConversionError => "Conversion error.";
    public static string CreateFileErrorPartOne => "Cannot create the file";
    public static string CreateFileErrorPartTwo => "Check the output folder.";
    public static string DontAskAgain => "Don't ask again";
    public static string Error => "Error";
    public static string FailedToLoadPresets => "Failed to load the presets.";
    public static string HD_Video => "HD video";
    public static string HQ_Video => "HQ video";
    public static string Information => "Information";
    public static string LinkNotContainVideo => "The link does not contain a video.";
    public static string Mono => "mono";
    public static string NQ_Video => "NQ video";
    public static string NoConnection => "No connection.";
    public static string NoVideoData => "No video data.";
    public static string NotURLToDownloadVideoFrom => "This is not a link to download a video from.";
    public static string NotYouTubeLink => "This is not a video-site link.";
    public static string Of => "of";
    public static string ProcessStopped => "The process was stopped.";
    public static string SomeLinksNotDownloaded => "Some links were not downloaded.";
    public static string Stereo => "stereo";
    public static string URLNotContainYTVideos => "The link does not contain videos of the video site.";
    public static string Video => "Video";
    public static string VideoAlreadyInList => "The video is already in the list.";
    public static string VideoDownloading => "Downloading the video...";
    public static string VideoIsPartOfPlaylist => "The video is part of a playlist.";
    public static string Videos => "videos";
    public static string WantSolution => "Do you want to see how to solve this?";
    public static string NoUpdates => "You have the latest version.";
    public static string Play => "Play";
    public static string Warning => "Warning";
    public static string SeeErrorsAbove => "The errors are listed in the progress window.";
    public static string SomeFilesNotConverted => "Some files were not converted.";
    public static string NoFileConverted => "No file was converted.";
  }
}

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
  }
}

using System;
using System.Reflection;
using AlnoZa.Utils.WebRelatedTypes;
using Xunit;

namespace Tests
{
  public class UploaderTests
  {
    private static string Text(UploadResult result)
    {
      MethodInfo m = typeof(FreeYouTubeUploader.Main).GetMethod("GetUploadResultText", BindingFlags.NonPublic | BindingFlags.Static);
      return (string)m.Invoke(null, new object[] { result });
    }

    [Fact]
    public void EachFailureHasItsMessageAndSuccessNone()
    {
      Assert.Null(Text(UploadResult.Success));
      foreach (UploadResult r in Enum.GetValues(typeof(UploadResult)))
        if (r != UploadResult.Success)
          Assert.False(string.IsNullOrEmpty(Text(r)), r.ToString());
      Assert.Equal(Text(UploadResult.NetworkError), Text(UploadResult.WebError));
      Assert.NotEqual(Text(UploadResult.InvalidLogin), Text(UploadResult.Cancelled));
    }
  }
}

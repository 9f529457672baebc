/*
 * Turns an UploadResult code into a message string so callers can show why an upload ended, taking
 * most texts from CommonData and one from a literal; the static method keeps no state.
 */
using AlnoZa.Resources;
using AlnoZa.Utils.WebRelatedTypes;
using System.Windows.Forms;

namespace UploadHelpers
{
    public class UploadHelper
    {
        public static string UploadResultToString(UploadResult value)
        {
            switch (value)
            {
                case UploadResult.InvalidLogin:
                    return CommonData.InvalidLoginPassword;
                case UploadResult.OutOfMemory:
                    return CommonData.FileTooLarge;
                case UploadResult.ExceedsLimits:
                    return CommonData.VideoFileSizeExceedsLimits;
                // NetworkError and WebError fall through to one case, so both produce the same
                // ConnectionError text.
                case UploadResult.NetworkError:
                case UploadResult.WebError:
                    return CommonData.ConnectionError;
                case UploadResult.Cancelled:
                    return CommonData.Cancelled;
                case UploadResult.UnknownMediaType:
                    return CommonData.UnsupportedFileFormat;
                case UploadResult.RetryNumberExceeded:
                    return "Number of attempts to resume upload after failure was exceeded.";
            }
            // Any value without a case here gets null, so callers must check before displaying it.
            return null;
        }
    }
}

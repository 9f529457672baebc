using System;

namespace AlnoZa.Utils
{
  public static class FormattingFunctions
  {
    /// <summary>A setting's text that means yes: "true", "yes", "on" or "1" (any case).</summary>
    public static bool IsTrueValue(string value)
    {
      return value != null && Array.IndexOf(new[] { "true", "yes", "on", "1" }, value.Trim().ToLowerInvariant()) >= 0;
    }

    /// <summary>A setting's text that means no: "false", "no", "off" or "0" (any case).</summary>
    public static bool IsFalseValue(string value)
    {
      return value != null && Array.IndexOf(new[] { "false", "no", "off", "0" }, value.Trim().ToLowerInvariant()) >= 0;
    }

    /// <summary>A proxy address is a host name or IP address, optionally with http:// in front.</summary>
    public static bool IsProxyNameValid(string address)
    {
      if (string.IsNullOrEmpty(address))
        return false;
      string host = address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ? address.Substring(7) : address;
      return Uri.CheckHostName(host.TrimEnd('/')) != UriHostNameType.Unknown;
    }
  }
}

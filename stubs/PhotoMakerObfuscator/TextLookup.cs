// Stand-in for the obfuscator's string-lookup runtime used by 003 (Properties/Resources.cs, PreviewForm.cs).
// It decodes nothing: each id gives a placeholder made from the id alone.
namespace ResourceText
{
  internal static class TextLookup
  {
    internal static string Tsqe2e99g(int id)
    {
      return "s" + id;
    }
  }
}

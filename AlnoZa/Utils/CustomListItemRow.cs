namespace AlnoZa.Utils
{
  /// <summary>The two lines a list entry shows: its title and, smaller, its description.</summary>
  public class CustomListItemRow
  {
    public CustomListItemRow(string line1, string line2)
    {
      Line1 = line1;
      Line2 = line2;
    }

    public string Line1 { get; private set; }
    public string Line2 { get; private set; }
  }
}

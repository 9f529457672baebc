namespace AlnoZa.AppFx
{
  /// <summary>The program's controller: owns the property manager.</summary>
  public class Controller
  {
    /// <summary>Prefix of the property names that switch parts of the user interface on or off.</summary>
    public static readonly string UI_EN = "UI.";

    public readonly PropertyManager PropMan;

    public Controller(PropertyManager propMan)
    {
      PropMan = propMan;
    }
  }
}

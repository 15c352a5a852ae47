/// <summary>
/// Holds a cube's current cell color and level as settable properties.
/// </summary>
public class CubeStateData
{
    public CellColorEnum CurrentColor { get; set; }
    public int Level { get; set; }
}

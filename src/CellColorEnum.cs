/// <summary>
/// Cell colors with None first, so default(CellColorEnum) is None, followed by nine hues.
/// </summary>
public enum CellColorEnum
{
    None,
    Teal,
    Cyan,
    Blue,
    Purple,
    Pink,
    Red,
    Orange,
    Yellow,
    Green,
}

/// <summary>
/// Helpers for MazeDirection; Count is the number of real directions (None excluded).
/// </summary>
public static class MazeDirections
{
    public const int Count = 4;

    // Indexed by (int)MazeDirection: North, East, South, West, None.
    private static IntVector2[] vectors = {
        new IntVector2(0, 1),
        new IntVector2(1, 0),
        new IntVector2(0, -1),
        new IntVector2(-1, 0),
        new IntVector2(0, 0)
    };

    private static MazeDirection[] opposites = {
        MazeDirection.South,
        MazeDirection.West,
        MazeDirection.North,
        MazeDirection.East,
        MazeDirection.None
    };

    public static IntVector2 ToIntVector2(MazeDirection direction)
    {
        return vectors[(int)direction];
    }

    public static MazeDirection GetOpposite(MazeDirection direction)
    {
        return opposites[(int)direction];
    }
}

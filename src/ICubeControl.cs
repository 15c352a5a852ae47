/// <summary>
/// Reports the cube's last move direction and whether it is moving right now.
/// </summary>
public interface ICubeControl
{
    MazeDirection GetLastMove();
    bool IsMovingNow();
}

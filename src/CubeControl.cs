/*
 * Abstract base for the cube's movement controllers. It holds the movement state that Cube and
 * Crumbs read, such as isMoving, coordinates and the boost flag. Subclasses raise the move and
 * door events through OnCubeMove and OnDoorDetected. Every virtual hook here does nothing, so
 * subclasses override only the hooks they need.
 */
using UnityEngine;

public abstract class CubeControl : MonoBehaviour
{
    public delegate void CubeMoveDelegate(MazeDirection direction);
    public delegate void DoorDetectedDelegate(DoorStateEnum state);

    public event DoorDetectedDelegate DoorDetectedEvent;
    public event CubeMoveDelegate CubeMoveEvent;

    public bool isMoving;
    public bool autoPilot = true;
    public MazeDirection lastMove;
    public IntVector2 coordinates;
    /// <summary>
    /// Only subclasses set this. Cube.PickUpBooster reads it to refuse a second booster.
    /// </summary>
    public bool IsBoosted { get; protected set; }

    protected Cube cubeState;

    protected Vector2 fp; // first finger position
    protected Vector2 lp; // last finger position
    protected float diagonalSwipeThreshold = 0.95f;

    // Start game event.
    public virtual void OnStartGame()
    {
    }

    // GameOver event.
    public virtual void OnGameOver()
    {
    }

    // Door detected handler.
    protected virtual void OnDoorDetected(Door door)
    {
        // Door state is read only when there is a subscriber.
        if (DoorDetectedEvent != null) {
            var doorState = door.GetDoorState();
            DoorDetectedEvent(doorState);
        }
    }

    // Cube move event
    protected virtual void OnCubeMove(MazeDirection dir)
    {
        if (CubeMoveEvent != null) {
            CubeMoveEvent(dir);
        }
    }

    public virtual void StartMoveFromTo(Vector3 from, Vector3 to, int pAnimType)
    {

    }

    public virtual void PickUpBooster()
    {

    }

    // Stop cube moving.
    public virtual void StopCube()
    {
    }
}

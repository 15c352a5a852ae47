using System.Collections;
using UnityEngine;

/// <summary>
/// Directs the scripted parts between levels: the menu at start, the start door, the camera's way
/// back to the cube and the cube's roll out through the exit.
/// </summary>
public class SceneDirector : MonoBehaviour
{
    public static SceneDirector instance = null;

    public delegate void NextLevelDelegate();
    public event NextLevelDelegate NextLevelEvent;

    [Tooltip("Seconds between the next level button and the level start, while the camera comes back")]
    public float nextLevelDelay = 1f;

    private CameraController cameraController;
    private int rollOutAnimType = 0;

    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a SceneDirector.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        cameraController = FindObjectOfType<CameraController>();
        UIManager.instance.StartMainMenuAnim();
    }

    public void CloseDoor(bool silent)
    {
        Maze maze = GameManager.instance.currentMaze;
        Door door = maze.GetCell(maze.playerStartCoordinates).GetComponentInChildren<Door>();
        door.CloseDoor(silent);
    }

    public void EnableCameraFollowing()
    {
        cameraController.cameraState = CameraStateEnum.ChangeLevel;
    }

    public void OnMazeSolved()
    {
        SoundManager.instance.PlaySingle(AudioClipSfxEnum.MazeSolved);
        StartCoroutine(RollOut());
    }

    // Waits a frame so the roll-out starts outside the move that solved the maze.
    IEnumerator RollOut()
    {
        yield return null;

        CubeControl cubeControl = GameManager.instance.cube.GetComponent<CubeControl>();
        IntVector2 step = MazeDirections.ToIntVector2(cubeControl.lastMove);
        Vector3 from = cubeControl.transform.localPosition;
        Vector3 to = from + new Vector3(step.x, 0, step.z);

        cubeControl.StartMoveFromTo(from, to, rollOutAnimType);
    }

    public void AnimationFinished(int animType)
    {
        UIManager.instance.ShowGameWinDialog();

        if (GameManager.instance.LevelNumber + 1 == GameManager.instance.levelsCount)
        {
            UIManager.instance.ShowGameEndDialog();
        }

        if (AdManager.Instance.CheckAndRequest())
        {
            UIManager.instance.OnCommertialDialogUp();
        }
    }

    public void OnNextLevelButtonClick()
    {
        CloseDoor(true);

        if (NextLevelEvent != null)
        {
            NextLevelEvent();
        }

        StartCoroutine(StartGameWithDelay(nextLevelDelay));
    }

    IEnumerator StartGameWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        GameManager.instance.StartGame();
    }
}

/*
 * Moves the camera in every LateUpdate according to cameraState, which game, scene and UI events
 * switch. On a level start at or past FlightToDoorParams.MinLevel, the camera glides toward the
 * exit door and fades the screen in. It then snaps back to the cube and enables player controls. A
 * tap cuts the flight short through BreakFlight and a one-second delay. Lower levels, a
 * resurrection and a maze restart skip the flight; between levels the camera eases toward the
 * cube, and otherwise it tracks the cube directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class FlightToDoor
{
    /// <summary>
    /// Runtime-only state: ExitDoorCoord is set on each maze data load, and LocalSpeed ramps up
    /// during a flight and is reset to 0 when the flight ends or the player goes back to the menu.
    /// </summary>
    [System.NonSerialized]
    public Vector3 ExitDoorCoord;
    [System.NonSerialized]
    public float LocalSpeed;

    public float MaxSpeed = 0.5f;
    public float SmoothSpeed = 0.1f;
    public int MinLevel = 3;
}

public class CameraController : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    public FlightToDoor FlightToDoorParams;

    /// <summary>
    /// Set by a resurrection or a maze restart so that the next level-start event skips the exit
    /// flight once; OnStartLevel and OnNextLevel clear it.
    /// </summary>
    private bool stopFlight = false;

    [Header("Following speed")]
    private float whenChangeLevel = 3;
    public CameraStateEnum cameraState = CameraStateEnum.None;

    [SerializeField]
    private bool keepOriginalY = true;

    private void Start()
    {
        SceneDirector.instance.NextLevelEvent += OnNextLevel;
        GameManager.instance.LevelLoadedEvent += OnStartLevel;
        GameManager.instance.MazeDataLoadEvent += OnMazeDataLoad;
        GameManager.instance.MazeRestartEvent += OnMazeRestart;
        UIManager.instance.ResurrectEvent += OnResurrect;
        UIManager.instance.BackToMenuEvent += OnBackToMenu;
    }

    void OnBackToMenu()
    {
        cameraState = CameraStateEnum.None;
        FlightToDoorParams.LocalSpeed = 0;
    }

    void OnResurrect()
    {
        stopFlight = true;
    }

    void OnMazeRestart()
    {
        stopFlight = true;
    }

    void OnMazeDataLoad(MazeData mazeData, Maze maze, int level)
    {
        FlightToDoorParams.ExitDoorCoord = maze.GetCell(mazeData.exitDoorCoordinates).transform.position;
    }

    void OnStartLevel(int level)
    {
        cameraState = CameraStateEnum.FollowTheCube;

        // This early return also skips EnablePlayerControls for that level start.
        if (stopFlight)
        {
            stopFlight = false;
            return;
        }

        if (level >= FlightToDoorParams.MinLevel)
        {
            cameraState = CameraStateEnum.FlightToExit;
        }
        else if(GameManager.instance.IsGameRunning())
        {
            GameManager.instance.EnablePlayerControls();
        }
    }

    void OnNextLevel()
    {
        cameraState = CameraStateEnum.ChangeLevel;
        stopFlight = false;
    }

    void CameraFlight(CameraStateEnum state)
    {
        if (state == CameraStateEnum.ChangeLevel)
        {
            transform.position = Vector3.Lerp(transform.position, target.position + offset, Time.deltaTime * whenChangeLevel);
        }
        else if (state == CameraStateEnum.FlightToExit)
        {
            FlightToDoorParams.LocalSpeed += Time.deltaTime * FlightToDoorParams.SmoothSpeed;
            // The lerp factor is deltaTime times LocalSpeed clamped to MaxSpeed. With SmoothSpeed
            // 0.1 and MaxSpeed 0.5, the speed peaks after 5 s, and from then on each 60 fps frame
            // covers about 0.8% of the remaining distance.
            transform.position = Vector3.Lerp(transform.position, FlightToDoorParams.ExitDoorCoord + offset, Time.deltaTime * Mathf.Clamp(FlightToDoorParams.LocalSpeed, 0f, FlightToDoorParams.MaxSpeed));

            // Both thresholds are squared distances, so the fade starts within about 0.71 units of
            // the door and the return to the cube triggers within about 0.32 units.
            if (V3Equal(transform.position, FlightToDoorParams.ExitDoorCoord + offset, .5f) && !UIManager.instance.IsFaded())
            {
                UIManager.instance.FadeIn();
            }

            if (V3Equal(transform.position, FlightToDoorParams.ExitDoorCoord + offset, .1f))
            {
                cameraState = CameraStateEnum.BackToStart;
            }
        }
        else if (state == CameraStateEnum.BreakFlight)
        {
            if (!UIManager.instance.IsFaded())
            {
                UIManager.instance.FadeIn();
                // After one second the coroutine switches to BackToStart, which fades back out and
                // returns the camera to the cube.
                StartCoroutine(StartFadeOut(1f));
            }
        }
        else if (state == CameraStateEnum.BackToStart)
        {
            UIManager.instance.FadeOut();

            FlightToDoorParams.LocalSpeed = 0f;
            // Snaps straight to the cube with no easing.
            transform.position = target.position + offset;

            cameraState = CameraStateEnum.FollowTheCube;

            UnityEngine.Debug.Log("Camera BackToStart");
            GameManager.instance.EnablePlayerControls();
        }
        else if(state == CameraStateEnum.FollowTheCube)
        {
            Vector3 res = target.position + offset;

            if (keepOriginalY)
            {
                // Keeps the camera's current height, so only X and Z follow the cube.
                res.y = transform.position.y;
            }

            transform.position = res;
        }
        else if (state == CameraStateEnum.None)
        {
            //Do Nothing
        }
    }

    private IEnumerator StartFadeOut(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        cameraState = CameraStateEnum.BackToStart;
    }

    void LateUpdate()
    {
        CameraFlight(cameraState);
    }

    public bool V3Equal(Vector3 a, Vector3 b, float threshold)
    {
        // Compares the squared length against threshold, so threshold is a squared distance: 0.5
        // accepts points less than about 0.707 units apart.
        return (a - b).sqrMagnitude < threshold;
    }

    private void OnDisable()
    {
    }

    private void Update()
    {
        if (Input.touches.Length > 0)
        {
            // Only the first touch counts, and only when it lifts off outside any UI element.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && !EventSystem.current.IsPointerOverGameObject())
            {
                TapAction();
            }
        }
    }

    private void TapAction()
    {
        if (cameraState == CameraStateEnum.FlightToExit && !UIManager.instance.IsFaded())
        {
            UIManager.instance.NarratorCancel();
            cameraState = CameraStateEnum.BreakFlight;
        }
    }
}

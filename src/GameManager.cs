/*
 * Drives one maze level at a time as a persistent singleton. LoadGame wraps the level number,
 * shows the cube, builds the maze and restores the saved crumb lifetime; StartGame or OnRecharge
 * then set gameRunning and start the cube. MazeSolved and GameOver end play, and each raises its
 * event for listeners. MazeSolved also writes the crumb lifetime back to SaveManager. Whether play
 * counts as active depends on both gameRunning and the camera state, and EnablePlayerControls
 * checks this before showing the DPAD.
 */
using Firebase.Analytics;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance = null;
    public Maze currentMaze;
    public Cube cube;
    public MazeGenerator mazeGenerator;
    /// <summary>
    /// Found in Start, so IsGameRunning and EnablePlayerControls need Start to have run before they
    /// are called.
    /// </summary>
    private CameraController cameraController;
    public int LevelNumber
    {
        get;
        set;
    }
    
    /// <summary>
    /// Levels run from 0 to levelsCount - 1, and LoadGame wraps any number at or above this back to
    /// 0.
    /// </summary>
    public int levelsCount = 25;
    public bool gameRunning;

    public delegate void GameOverDelegate(int level);
    public event GameOverDelegate GameOverEvent;
    
    public delegate void LevelLoadedDelegate(int level);
    public event LevelLoadedDelegate LevelLoadedEvent;

    public delegate void CrumbsEncreaserDelegate();
    public event CrumbsEncreaserDelegate CrumbsEncreaserEvent;

    public delegate void MazeDataLoadDelegate(MazeData mazeData, Maze maze, int level);
    public event MazeDataLoadDelegate MazeDataLoadEvent;

    public delegate void MazeRestartDelegate();
    public event MazeRestartDelegate MazeRestartEvent;

    public delegate void MazePassed(int level, CellColorEnum currentColor);
    public event MazePassed MazePassedHandler;

    void Awake() {
        //Check if instance already exists
        if (instance == null)
            //if not, set instance to this
            instance = this;
        //If instance already exists and it's not this:
        else if (instance != this)
            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
        Application.targetFrameRate = 60;
        cameraController = FindObjectOfType<CameraController>();
    }

    void Update()
    {
    }

    public void LoadGame()
    {
        // Wraps past the last level: with 25 levels, NextMaze from 24 sets 25, which becomes 0
        // here.
        if (LevelNumber >= levelsCount)
        {
            LevelNumber = 0;
        }

        ShowCube();
        mazeGenerator.LoadMaze(LevelNumber);
        // Restores the lifetime saved after the last solved maze, or SaveManager's starting length
        // if nothing has been saved yet.
        cube.crumbs.startLifetime = SaveManager.Instance.CrumbsLenth;
        
        if(MazeDataLoadEvent != null)
        {
            MazeDataLoadEvent(mazeGenerator.data, currentMaze, LevelNumber);
        }

        UIManager.instance.ShowBackButton();
    }

    public void StartGame()
    {
        cube.OnGameStart();
        gameRunning = true;

        if(LevelLoadedEvent != null)
        {
            LevelLoadedEvent(LevelNumber);
        }

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelStart,
            "LevelStart",
            LevelNumber.ToString()
        );
    }

    public void OnRecharge()
    {
        cube.OnGameStart();
        gameRunning = true;

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelStart,
            "LevelStart",
            LevelNumber.ToString()
        );
    }

    public void RestartGame()
    {
        // LoadGame runs first so MazeRestartEvent listeners see the rebuilt maze. Controls appear
        // only if gameRunning is still set and the camera state allows it, since nothing here sets
        // gameRunning.
        LoadGame();
        if(MazeRestartEvent != null)
        {
            MazeRestartEvent();
        }

        EnablePlayerControls();
        
        FirebaseAnalytics.LogEvent("Restart_game", "level_name", "level: " + LevelNumber);
    }

    public void NextMaze()
    {
        LevelNumber++;
        LoadGame();
    }

    public void MazeSolved()
    {
        if(MazePassedHandler != null)
        {
            // Passes the number of the next level so SaveManager stores where to resume. Solving
            // level 24 of 25 passes 25, which SaveManager treats as finishing the game.
            MazePassedHandler(LevelNumber + 1, ColorManager.instance.GetCurrentColorAsEnum());
        }

        DisablePlayerControls();
        gameRunning = false;

        cube.OnGameOver();

        SceneDirector.instance.OnMazeSolved();

        // Saves the lifetime, including any increases from PickUpCrumbsIncreaser, so the next
        // LoadGame restores it.
        SaveManager.Instance.CrumbsLenth = cube.crumbs.startLifetime;
        
        UIManager.instance.HideBackButton();
        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelEnd,
            "LevelWin",
            LevelNumber.ToString()
        );
    }

    public void GameOver()
    {
        gameRunning = false;
        AdManager.Instance.OnGameOver();

        if (GameOverEvent != null)
        {
            GameOverEvent(LevelNumber);
           
        }
        FirebaseAnalytics.LogEvent("Game_Over", 
            "Level_name", 
            "level: " + LevelNumber);
    }

    public void GameCancel()
    {
        gameRunning = false;
    }

    /// <summary>
    /// True only while gameRunning is set and the camera is either following the cube or in the
    /// None state; any other camera state reads as not running.
    /// </summary>
    public bool IsGameRunning()
    {
        bool running = false;
        if (gameRunning == true)
        {
            if(cameraController.cameraState == CameraStateEnum.FollowTheCube || cameraController.cameraState == CameraStateEnum.None)
            {
                running = true;
            }
        }
        return running;
    }

    public void EnablePlayerControls()
    {
        Debug.Log("gameRunning " + gameRunning + ", CameraState = " + cameraController.cameraState);
        if (IsGameRunning() && SaveManager.Instance.ControlType == (int)ControlType.DPAD)
            UIManager.instance.ShowDPAD();
    }

    public void DisablePlayerControls()
    {
        if(SaveManager.Instance.ControlType == (int)ControlType.DPAD)
            UIManager.instance.HideDPAD();
    }

    public void PickUpCrumbsIncreaser()
    {
        if(CrumbsEncreaserEvent != null)
        {
            CrumbsEncreaserEvent();
        }

        // Each pickup adds one to the crumb lifetime, but the new value is persisted only when
        // MazeSolved runs.
        cube.crumbs.startLifetime += 1;
    }

    public void ShowCube()
    {
        // Toggles the cube's parent object rather than the cube alone, and also toggles the
        // current maze if one has been generated.
        cube.transform.parent.gameObject.SetActive(true);
        if(mazeGenerator.currentMaze != null)
            mazeGenerator.currentMaze.gameObject.SetActive(true);
    }

    public void HideCube()
    {
        cube.transform.parent.gameObject.SetActive(false);
        if (mazeGenerator.currentMaze != null)
            mazeGenerator.currentMaze.gameObject.SetActive(false);
    }

}

/*
 * Persists progress in PlayerPrefs behind typed properties and, as a singleton, connects saving to
 * GameManager. In Start it can reset the saved state, then subscribes to the maze-passed event and
 * loads the saved level and color into GameManager and ColorManager. On each pass it saves the
 * next level and color only if that level moves past the saved one. Finishing the last level
 * instead records a completion flag and the final color, then saves level 0 with Teal.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class SaveManager : MonoBehaviour {

    public bool SavedStateReset;
    
    public static SaveManager Instance;
    public int LevelNumber; 
    public float StartedCrumbsLenth;
    public CellColorEnum firstStartColor = CellColorEnum.Teal;
    private int currentLevel = -1;

    [Button("Delete saves", ButtonSizes.Small)]
    public void DeleteAllSaves()
    {
        PlayerPrefs.DeleteAll();
    }
    
    private int lastLevelNum
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsTags.MAX_LEVEL_NUM, 0);
        }
        set
        {
            PlayerPrefs.SetInt(PrefsTags.MAX_LEVEL_NUM, value);
        }
    }

    public int DeathCounter
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsTags.DEATHS_COUNTER, 0);
        }
        set
        {
            PlayerPrefs.SetInt(PrefsTags.DEATHS_COUNTER, value);
        }
    }

    private bool GamePassed
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsTags.GAME_PASSED, 0) == 1 ? true : false;
        }
        set
        {
            // Stored as 1 or 0, matching the getter's comparison with 1.
            SetValue(value, PrefsTags.GAME_PASSED);
        }
    }


    private int lastColor
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsTags.COLOR_AFTER_GAME_PASSED, 0);
        }
        set
        {
            PlayerPrefs.SetInt(PrefsTags.COLOR_AFTER_GAME_PASSED, value);
        }
    }

    private void SetValue(bool value, string prefTag)
    {
        if (value)
        {
            PlayerPrefs.SetInt(prefTag, 1);
        }
        else
        {
            PlayerPrefs.SetInt(prefTag, 0);
        }
    }

    //set ilum count
    public int IlluminatorCount
    {
        get
        {
            return PlayerPrefs.GetInt(PrefsTags.ILLUMITNATOR_COUNT, 0);
        }
        set
        {
            // Only 0 or 1 is stored; any other value is ignored and the saved count is left
            // unchanged.
            if (value >= 0 && value <= 1)
                PlayerPrefs.SetInt(PrefsTags.ILLUMITNATOR_COUNT, value);
        }
    }

    public float CrumbsLenth
    {
        get
        {
            // Falls back to StartedCrumbsLenth until a value is saved, and the setter ignores
            // negative values.
            return PlayerPrefs.GetFloat(PrefsTags.CRUMBS_LENTH, StartedCrumbsLenth);
        }
        set
        {
            if (value >= 0)
                PlayerPrefs.SetFloat(PrefsTags.CRUMBS_LENTH, value);
        }
    }

    public bool FirstStart {
        get {
            return PlayerPrefs.GetInt (PrefsTags.FIRST_START, 1) == 1;
        }
        set {
            PlayerPrefs.SetInt (PrefsTags.FIRST_START, value ? 1 : 0);
        }
    }

    public bool NoAds {
        get {
            return PlayerPrefs.GetInt (PrefsTags.NO_ADS, 0) == 1;
        }
        set {
            PlayerPrefs.SetInt (PrefsTags.NO_ADS, value ? 1 : 0);
        }
    }

    public int ControlType {
        get {
            // Defaults to 1 when no preference has been saved.
            return PlayerPrefs.GetInt (PrefsTags.PREFERENCE_CONTROL, 1);
        }
        set {
            PlayerPrefs.SetInt (PrefsTags.PREFERENCE_CONTROL, value);
        }
    }

    public int EnergyCount {
        get {
            return PlayerPrefs.GetInt (PrefsTags.ENERGY_COUNTER, 2);
        }
        set {
            PlayerPrefs.SetInt (PrefsTags.ENERGY_COUNTER, value);
        }
    }

    public bool InfinityCount {
        get {
            return PlayerPrefs.GetInt (PrefsTags.INFINITY_ENERGY, 0) == 1;
        }
        set {
            PlayerPrefs.SetInt (PrefsTags.INFINITY_ENERGY, value ? 1 : 0);
        }
    }

	void Awake () {
		//Check if instance already exists
		if (Instance == null)
			//if not, set instance to this
			Instance = this;
		//If instance already exists and it's not this:
		else if (Instance != this)
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a SaveManager.
			Destroy(gameObject);    
        //Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad(this);
	}

    private void Start()
    {
        // Overwrites the saved level and color with the inspector's LevelNumber and
        // firstStartColor before they are read below, and also resets the illuminator count and
        // crumb length.
        if (SavedStateReset)
        {
            SaveReset();
        }
        GameManager.instance.MazePassedHandler +=OnMazePassed;
        GameManager.instance.LevelNumber = GetCubeState().Level;
        ColorManager.instance.SetCurrentColor(GetCubeState().CurrentColor,true);
    }

    void SaveReset()
    {
        PlayerPrefs.SetInt(PrefsTags.SAVED_LEVEL, LevelNumber);
        PlayerPrefs.SetInt(PrefsTags.SAVED_COLOR, (int)firstStartColor);
        IlluminatorCount = 0;
        CrumbsLenth = StartedCrumbsLenth;
    }

    void OnMazePassed(int level, CellColorEnum currentColor)
    {
        // Level equals levelsCount only after the final maze, because GameManager passes the
        // solved index plus one; the run then restarts at level 0.
        if(level == GameManager.instance.levelsCount)
        {
            lastLevelNum = level;
            GamePassed = true;
            lastColor = (int)currentColor;
            level = 0;
            currentColor = CellColorEnum.Teal;
        }
        SaveCubeState(level,currentColor);
    }

    void SaveCubeState(int level, CellColorEnum currentColor)
    {
        // Level 0 always overwrites; otherwise the save only moves forward. With 7 saved, a value
        // of 5 is ignored and 8 is stored; when nothing is saved, the inspector's LevelNumber
        // serves as the comparison value.
        if (level != 0 && level <= PlayerPrefs.GetInt(PrefsTags.SAVED_LEVEL, LevelNumber))
            return;
        PlayerPrefs.SetInt(PrefsTags.SAVED_LEVEL, level);
        PlayerPrefs.SetInt(PrefsTags.SAVED_COLOR, (int)currentColor);
    }

    public CubeStateData GetCubeState()
    {
        CubeStateData data = new CubeStateData();
        
        // lastLevelNum was set equal to levelsCount on completion, so this applies only if
        // levelsCount now exceeds that recorded level. The pending state is then saved as progress
        // and the flag is cleared.
        if (GameManager.instance.levelsCount > lastLevelNum && GamePassed)
        {
            SaveCubeState(lastLevelNum,(CellColorEnum)lastColor);
            GamePassed = false;
        }
        
        // With no save, the inspector's LevelNumber and firstStartColor are used.
        data.Level = PlayerPrefs.GetInt(PrefsTags.SAVED_LEVEL,LevelNumber);
        data.CurrentColor = (CellColorEnum)PlayerPrefs.GetInt(PrefsTags.SAVED_COLOR,(int)firstStartColor);
        return data;
    }

    private void OnDisable()
    {
        GameManager.instance.MazePassedHandler -= OnMazePassed;
    }

}

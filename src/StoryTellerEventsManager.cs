/*
 * Drives one-off narrator dialogs and a swipe tutorial from game events. Start builds the
 * persisted flag set, optionally resets it, and subscribes handlers to events from CubeControl,
 * GameManager, the cube and ColorManager. Most handlers show their localized lines only while
 * their flag is set and then clear it. The flags live in PlayerPrefs, so a dialog seen once stays
 * hidden across sessions. On level 0 a countdown also shows the tutorial if the cube still hasn't
 * moved when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using SmartLocalization;
using UnityEngine;

public class StoryTellerEventsManager : MonoBehaviour
{
    private delegate void TimerExecuteDelegate();

    /// <summary>
    /// Each property reads PlayerPrefs on every access and writes through SetValue, with nothing
    /// cached. A stored 1 means the dialog is still due. All flags default to 1 except FirstDeath,
    /// which defaults to 0 and becomes true after the first game over.
    /// </summary>
    private class StoryTellerStates
    {
        public bool FirstStart
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_START, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_START);
        }

        public bool FirstStartSecondLevel
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_START_SECOND_LEVEL, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_START_SECOND_LEVEL);
        }

        public bool FirstStartFourthLevel
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_START_SECOND_LEVEL, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_START_SECOND_LEVEL);
        }

        public bool FirstDeath
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_DEATH, 0) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_DEATH);
        }

        public bool FirstAlreadyRepained
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_CUBE_ALREADY_REPAINED, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_CUBE_ALREADY_REPAINED);
        }

        public bool FirstWrongColor
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_CUBE_WRONG_COLOR, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_CUBE_WRONG_COLOR);
        }
        
        public bool FirstBattery
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_BATTERY, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_BATTERY);
        }
        
        public bool FirstBooster
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_BOOSTER, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_BOOSTER);
        }
        
        public bool FirstIlluminator
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_ILLUMINATOR, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_ILLUMINATOR);
        }
        
        public bool FirstCrumbsIncreaser
        {
            get => PlayerPrefs.GetInt(PrefsTags.FIRST_CRUMBS_INCREASER, 1) == 1 ? true : false;
            set => SetValue(value, PrefsTags.FIRST_CRUMBS_INCREASER);
        }

        private void SetValue<T>(T value, string prefTag)
        {
            // Only bool and int are stored, bools as 1 or 0 and ints as given; any other type is
            // ignored.
            var type = value.GetType();
            if (type == typeof(bool))
            {
                if (Convert.ToBoolean(value))
                {
                    PlayerPrefs.SetInt(prefTag, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(prefTag, 0);
                }
            }

            if (type == typeof(int))
            {
                PlayerPrefs.SetInt(prefTag, Convert.ToInt32(value));
            }
        }
    }

    private CubeControl cubeControl;
    private GameManager gameManager;
    private StoryTellerStates states;
    /// <summary>
    /// When ticked in the inspector, Start restores the flags so the dialogs play again.
    /// </summary>
    public bool StoryTellerSavesReset;
    /// <summary>
    /// Set by the first game over and consumed by the next level load.
    /// </summary>
    private bool afterDeathDialog;
    /// <summary>
    /// Last level index seen by OnLevelLoaded. It starts at 0 and prevents the same level number
    /// from being announced again.
    /// </summary>
    private int currentLevel;
    private event TimerExecuteDelegate TimerExecuteEvent;
    
    /// <summary>
    /// Seconds to wait, after the first start on level 0, before the tutorial check runs.
    /// </summary>
    [SerializeField] private int TutorialCountdown = 30;
    
    /// <summary>
    /// Stays None until the cube first moves; OnTimerExecute uses it to tell whether the player has
    /// moved yet.
    /// </summary>
    private MazeDirection direction = MazeDirection.None;

    private void Start()
    {
        // states must exist before StoryTellerReset runs, because that method writes through it.
        states = new StoryTellerStates();
        StoryTellerReset();
        gameManager = GameManager.instance;
        // These subscriptions dereference GameManager.instance and its cube, so both must exist by
        // the time Start runs.
        cubeControl = gameManager.cube.GetComponentInParent<CubeControl>();
        cubeControl.DoorDetectedEvent += OnDoorDetected;
        cubeControl.CubeMoveEvent += OnCubeMove;
        gameManager.LevelLoadedEvent += OnLevelLoaded;
        gameManager.cube.GameOverEvent += OnGameOver;
        TimerExecuteEvent += OnTimerExecute;
        gameManager.CrumbsEncreaserEvent += OnCrumbsEncreaserPickedUp;
        gameManager.cube.IlluminatorPickedUpEvent += OnIlluminatorPickedUp;
        gameManager.cube.BoosterPickUpEvent += OnBoosterPickUp;
        ColorManager.instance.BatteryPickedUpEvent += OnBatteryPickedUp;
    }

    private void OnBoosterPickUp()
    {
        // Only clears the flag; no dialog is shown for boosters.
        if (states.FirstBooster)
        {
            states.FirstBooster = false;
        }
    }

    private void OnBatteryPickedUp()
    {
        // On level 0 the method returns without clearing the flag, so the dialog appears for the
        // first battery picked up on a later level.
        if (gameManager.LevelNumber == 0)
        {
            return;
        }
        if (states.FirstBattery)
        {
            // Each dialog follows the same sequence: initialise the narrator, queue the localized
            // lines, then start narration.
            UIManager.instance.InitNarrator();
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("BatteryPickedUp"));
            UIManager.instance.StartNarration();
            states.FirstBattery = false;
        }
    }

    private void OnIlluminatorPickedUp()
    {
        if (states.FirstIlluminator)
        {
            UIManager.instance.InitNarrator();
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("IlluminatorPickedUp1"));
            UIManager.instance.StartNarration();
            states.FirstIlluminator = false;
        }
    }

    [Obsolete]
    private void OnCrumbsEncreaserPickedUp()
    {
        // Two lines are queued for the first crumbs increaser, and the cleared flag then blocks
        // repeats.
        if (states.FirstCrumbsIncreaser)
        {
            UIManager.instance.InitNarrator();
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("CrumbsEncreaserPickedUp1"));
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("CrumbsEncreaserPickedUp2"));
            UIManager.instance.StartNarration();
            states.FirstCrumbsIncreaser = false;
        }
    }

    private void OnTimerExecute()
    {
        // The tutorial appears only if this component has recorded no move since it started and
        // the saved control type is swipes.
        if (direction == MazeDirection.None && SaveManager.Instance.ControlType == (int)ControlType.Swipes)
        {
            UIManager.instance.ShowTutorial();
            FirebaseAnalytics.LogEvent("Tutorial", "Start tutorial", "tutorial");
        }
    }

    private void OnCubeMove(MazeDirection direction)
    {
        // Nothing sets direction back to None, so one move cancels any pending tutorial for the
        // rest of this component's life.
        this.direction = direction;
    }


    private void StoryTellerReset()
    {
        if (StoryTellerSavesReset)
        {
            // FirstDeath is the only flag set to false here, because for it true means a death has
            // already happened.
            states.FirstAlreadyRepained = true;
            states.FirstDeath = false;
            states.FirstStart = true;
            states.FirstStartSecondLevel = true;
            states.FirstWrongColor = true;
            states.FirstBattery = true;
            states.FirstCrumbsIncreaser = true;
            states.FirstIlluminator = true;

        }
    }

    private StoryTellerStates SetStoryTellerStates()
    {
        return new StoryTellerStates();
    }
    private void OnGameOver()
    {
        // Since FirstDeath is persisted, only the first game over ever arms the after-death
        // dialog.
        if (!states.FirstDeath)
        {
            
            states.FirstDeath = true;
            afterDeathDialog = true;
        }
    }

    private IEnumerator Timer(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Raises the event after the wait; OnTimerExecute decides whether anything is shown.
        TimerExecuteEvent();
    }    

    private void OnLevelLoaded(int level)
    {
        // The after-death dialog is queued before any level-specific one.
        if (afterDeathDialog)
        {
            UIManager.instance.InitNarrator();
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("OnLevelLoaded1"));
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("OnLevelLoaded2"));
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("OnLevelLoaded3"));
            UIManager.instance.StartNarration();
            afterDeathDialog = false;
        }

        switch (level)
        {
            // Because of the when guards, a level whose flag is already cleared matches no case
            // and shows nothing here.
            case 0 when states.FirstStart:
            {
                UIManager.instance.InitNarrator();
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStart1"));
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStart2"));
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStart3"));
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStart4"));
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStart5"));
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStart6"));
                UIManager.instance.StartNarration();
                // The countdown starts only if the cube hasn't moved yet, and OnTimerExecute
                // checks this again when it ends.
                if (direction == MazeDirection.None)
                {
                    StartCoroutine(Timer(TutorialCountdown));
                }

                states.FirstStart = false;
                break;
            }
            case 1 when states.FirstStartSecondLevel:
            {
                UIManager.instance.InitNarrator();
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStartSecondLevel1"));
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStartSecondLevel2"));
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("FirstStartSecondLevel3"));
                UIManager.instance.StartNarration();
                states.FirstStartSecondLevel = false;
                break;
            }
        }

        // Levels are 0-based but announced 1-based: loading level 2 queues the LevelNumber text
        // followed by 3. Reloading the same level skips this, because currentLevel already
        // matches.
        if (level >= 2 && level != currentLevel)
        {
            UIManager.instance.InitNarrator();
            UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("LevelNumber") + (level + 1));
            // The skip hint is added from level index 3 onward.
            if (level >=3)
            {
                UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("TapToSkip"));
            }
            UIManager.instance.StartNarration();
        }
        
        // Updated on every load, including levels 0 and 1.
        currentLevel = level;
    }

    private void OnDoorDetected(DoorStateEnum state)
    {
        // Locked doors match no case and show nothing.
        switch (state)
        {
            case DoorStateEnum.RightColor:
            {
                // The right-colour hint shows only on level index 1, and its flag stays set while
                // the player is on other levels.
                if (states.FirstAlreadyRepained &&GameManager.instance.LevelNumber == 1)
                {
                    UIManager.instance.InitNarrator();
                    UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("DoorRightColor"));
                    UIManager.instance.StartNarration();
                    states.FirstAlreadyRepained = false;
                }
                break;
            }
            case DoorStateEnum.WrongColor:
            {
                // The wrong-colour hint can appear on any level, but only once.
                if (states.FirstWrongColor)
                {
                    UIManager.instance.InitNarrator();
                    UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("DoorWrongColor1"));
                    UIManager.instance.AddNarratorSay(LanguageManager.Instance.GetTextValue("DoorWrongColor2"));
                    UIManager.instance.StartNarration();
                    states.FirstWrongColor = false;
                }
                break;
            }
        }
    }

    private void OnDisable()
    {
        // Detaches the handlers listed here so that a disabled component stops reacting to those
        // events.
        cubeControl.DoorDetectedEvent -= OnDoorDetected;
        gameManager.LevelLoadedEvent -= OnLevelLoaded;
        gameManager.cube.GameOverEvent -= OnGameOver;
        cubeControl.CubeMoveEvent -= OnCubeMove;
        TimerExecuteEvent -= OnTimerExecute;
    }
}

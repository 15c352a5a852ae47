/*
 * Drives the menu and in-game UI through one Animator by setting and resetting hashed triggers,
 * and keeps a single instance that survives scene loads. Button handlers call into GameManager,
 * SceneDirector, SoundManager and SaveManager, and handlers named after animation phases, such as
 * OnMainMenuOutFinished, move the game forward. Subscribers supply resurrection, back-to-menu and
 * battery logic through events, and UpdateEnergyGameOverEvent must have a handler before a
 * game-over dialog opens. Flags record whether the levels grid, store and preferences are open;
 * the toggle handlers flip them and the Escape key reads them. Narrator lines wait in a list and
 * play one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public delegate void BackToMenuDelegate();
    public delegate void ResurrectDelegate();
    public delegate bool UpdateEnergy(RectTransform batteriesButton);
    public delegate void BatteryButtonClickDelegate(RectTransform batteryButton);

    /// <summary>
    /// Singleton assigned in Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static UIManager instance = null;
    AdManager adManager;
    public event ResurrectDelegate ResurrectEvent;
    public event BackToMenuDelegate BackToMenuEvent;
    public event UpdateEnergy UpdateEnergyGameOverEvent;
    public event BatteryButtonClickDelegate BatteryButtonClickEvent;

    public MuteButton MuteBtn;
    public ControlTypeButton controlTypeButton;
    public Animator animator;
    public GameObject background;
    public GameObject menu;
    public GameObject narrator;
    public GameObject RechargeTitle;
    public RectTransform AdsButton;
    public RectTransform BatteriesButton;
    public RectTransform StoreButton;
    public RectTransform LooseDialog;
    public CommertialBrakeDialog CommertialDialog;
    public Animator tutorialAnimator;
    public LevelsGrid levelsGrid;
    public StoreUI storeUI;
    public LocalizedTextRandom winTitle;

    /// <summary>
    /// Set by OnResurrect so that the next OnGameLoseMenuFinished plays the resurrect sound once,
    /// which then clears it.
    /// </summary>
    bool isResurrect = false;

    IRecolorable[] recolorableChilds;

	/// <summary>
	/// Trigger IDs are hashed once per instance. Each in/out pair resets the opposite trigger
	/// before setting its own, so a leftover trigger cannot fire later.
	/// </summary>
	int menuInHash = Animator.StringToHash("main_menu_in");
    int menuOutHash = Animator.StringToHash("main_menu_out");
    int gameWinInHash = Animator.StringToHash("game_win_in");
    int gameWinOutHash = Animator.StringToHash("game_win_out");
    int gameLooseInHash = Animator.StringToHash("game_loose_in");
    int gameLooseOutHash = Animator.StringToHash("game_loose_out");
    int gameEndInHash = Animator.StringToHash("game_end_in");
    int gameEndOutHash = Animator.StringToHash("game_end_out");
	int narratorSayHash = Animator.StringToHash("narrator_say");
    int tutorialHash = Animator.StringToHash("swipe_tutorial");
    int getLanternInHash = Animator.StringToHash("get_lantern_in");
    int getLanternOutHash = Animator.StringToHash("get_lantern_out");
	int backgroundInHash = Animator.StringToHash("background_in");
	int backgroundOutHash = Animator.StringToHash("background_out");
	int backbuttonInHash = Animator.StringToHash("backbutton_in");
	int backbuttonOutHash = Animator.StringToHash("backbutton_out");
    int menuUpHash = Animator.StringToHash("main_menu_up");
    int menuDownHash = Animator.StringToHash("main_menu_down");

    int preferencesInHash = Animator.StringToHash("preferences_in");
    int preferencesOutHash = Animator.StringToHash("preferences_out");

    int dpadInHash = Animator.StringToHash("dpad_in");
    int dpadOutHash = Animator.StringToHash("dpad_out");

    int lanternButtonInHash = Animator.StringToHash("lantern_button_in");
    int lanternButtonOutHash = Animator.StringToHash("lantern_button_out");

	/// <summary>
	/// Holds the last fade that was requested, not the animation's progress; read through IsFaded.
	/// </summary>
	private bool isFaded = false;
   
    public bool levelsGridVisible = false;
    /// <summary>
    /// True while a narrator line is playing; NarratorSay starts no new line until
    /// NarratorSayAnimEnd clears it.
    /// </summary>
    private bool narrating = false;
	private List<string> narratorSayList = new List<string>();

    [SerializeField]
    Image levelsGridImage;

    private bool preferencesVisible = false;

    private RecolorSprite recolorScriptPreferences;

    public bool storeVisible = false;
    private RecolorSprite recolorScriptStore;

    private string TheDate { get { return DateTime.Now.ToString("MM/dd/yyyy"); } }
    /// <summary>
    /// Stored in PlayerPrefs under PrefsTags.SAVED_SHARE_DATA; reads as an empty string if nothing
    /// was ever saved.
    /// </summary>
    private string SavedShareDate
    {
        get { return PlayerPrefs.GetString(PrefsTags.SAVED_SHARE_DATA, string.Empty); }
        set { PlayerPrefs.SetString(PrefsTags.SAVED_SHARE_DATA, value); }
    }

    /// <summary>
    /// Keeps the first instance as the singleton and destroys any later copy; the object is marked
    /// to survive scene loads.
    /// </summary>
    private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

    void Update()
    {
        // Escape acts on the first state that matches, in this order: idle in game returns to the
        // menu, the main menu quits, then an open levels grid or store closes.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (IsIdle())
            {
                OnButtonClickBack();
            }
            else if (IsInMainMenu())
            {
                OnExitButtonClick();
            }
            else if (levelsGridVisible)
            {
                OnLevelsGridButtonClick(levelsGridImage);
            }
            else if (storeVisible)
            {
                OnClickButtonStore(recolorScriptStore);
            }
        }
    }

	void Start()
    {
        // Applies the current color and the saved control-type sprites before subscribing to
        // GameManager's maze events.
        UpdateChildrenColor();
        InitPreferenceButtons();
        adManager = AdManager.Instance;
        GameManager.instance.MazeDataLoadEvent += OnMazeDataLoaded;
        GameManager.instance.MazeRestartEvent += OnRestart;
    }

    private void OnDestroy()
    {
        // Unsubscribes so the destroyed object stops receiving events; GameManager.instance must
        // still exist at this point.
        GameManager.instance.MazeRestartEvent -= OnRestart;
        GameManager.instance.MazeDataLoadEvent -= OnMazeDataLoaded;
    }

    public void UpdateChildrenColor()
    {
        Color color = ColorManager.instance.GetCurrentColor();

        // Children are looked up again on every call, so UI added since the last recolor also gets
        // the color.
        recolorableChilds = gameObject.GetComponentsInChildren<IRecolorable>();

        if (recolorableChilds != null && recolorableChilds.Length > 0)
        {
            for (int i = 0; i < recolorableChilds.Length; i++)
            {
                recolorableChilds[i].ApplyColor(color);
            }
        }
    }

    /// <summary>
    /// Tweens the children from oldColor to newColor over duration seconds; the coroutine also
    /// stores the final color in ColorManager.
    /// </summary>
    public void UpdateChildrenColor(Color oldColor, Color newColor, float duration)
    {
        recolorableChilds = gameObject.GetComponentsInChildren<IRecolorable>();

        if (recolorableChilds != null && recolorableChilds.Length > 0)
        {
            StartCoroutine(ChangeColorAnim(oldColor, newColor, recolorableChilds, duration));
        }
    }

    /// <summary>
    /// Each step waits 1/60 s and adds a fixed 1/60 to elapsed time instead of measuring real time.
    /// For example, duration 1 gives about 60 steps with t = 1/60, 2/60 and so on up to 1. With
    /// duration 0 or less the loop is skipped, and only ColorManager is updated.
    /// </summary>
    IEnumerator ChangeColorAnim(Color oldColor, Color newColor, IRecolorable[] recolor, float duration)
    {
        float elapsedTime = 0;
        int frameRate = 60;
        float frameDelay = 1f / frameRate;

        while (elapsedTime < duration)
        {
            yield return new WaitForSeconds(frameDelay);
            elapsedTime += frameDelay;

            Color animColor = Color.LerpUnclamped(oldColor, newColor, elapsedTime / duration);
            for (int i = 0; i < recolor.Length; i++)
            {
                recolor[i].ApplyColor(animColor);
            }
        }

        // ColorManager keeps the old color until the tween ends, because the new one is only
        // committed here.
        CellColorEnum colorEnum = ColorManager.instance.GetEnumFromColor(newColor);
        ColorManager.instance.SetCurrentColor(colorEnum);
    }

    public void StartMainMenuAnim() 
    {
        // Clears a pending menu-up or menu-out trigger so it cannot override the menu-in
        // transition.
        animator.ResetTrigger(menuUpHash);
        animator.ResetTrigger(menuOutHash);
        animator.SetTrigger(menuInHash);
	}

    public void OnStartButtonClick()
    {
        // Loads the game first, then closes each open panel through its own toggle so the flags
        // and button highlights stay in step.
        GameManager.instance.LoadGame();

        if (levelsGridVisible)
        {
            OnLevelsGridButtonClick(levelsGridImage);
        }

        if (preferencesVisible)
        {
            OnButtonClickSettings(recolorScriptPreferences);
        }

        if (storeVisible)
        {
            OnClickButtonStore(recolorScriptStore);
        }

        SoundManager.instance.PlaySingle(AudioClipSfxEnum.Play);
        SceneDirector.instance.CloseDoor(false);
        SceneDirector.instance.EnableCameraFollowing();
        // GameManager.StartGame runs from OnMainMenuOutFinished, not here.
        animator.SetTrigger(menuOutHash);

        // Clears the flag but keeps the queue, so StartNarration can begin a line right away.
        narrating = false;
    }

    void OnMazeDataLoaded(MazeData mazeData, Maze maze, int level)
    {
        // Fades the UI from the current color to this level's start-door color over one second.
        CellColorEnum startDoorColor = ColorManager.instance.GetStartDoorColor(level);
        Color oldColor = ColorManager.instance.GetCurrentColor();
        Color newColor = ColorManager.instance.GetColorFromEnum(startDoorColor);

        UpdateChildrenColor(oldColor, newColor, 1);
    }

    public void ShowGameOver()
    {
        narrating = false;
        SoundManager.instance.PlaySingle(AudioClipSfxEnum.DischargeText);

        // Death is counted before the ads check below, so the third death is the first that can
        // offer an ad.
        SaveManager.Instance.DeathCounter++;

        bool showResurrectTitle = true;
        bool showStoreButton = false;
        // Invoked without a null check, so a handler must be subscribed; its result decides
        // whether the battery button shows.
        bool showBatteriesButton = UpdateEnergyGameOverEvent(BatteriesButton);
        // Ads need no batteries, a ready rewarded ad and a death count divisible by 3. For
        // example, counts 3, 6 and 9 qualify, but 4 does not.
        bool showAdsButton = !showBatteriesButton && AdManager.Instance.willShowRewardedAd && SaveManager.Instance.DeathCounter % 3 == 0;
        // Layout values for the case with buttons shown; 9999 passed to ChangePosition below means
        // leave that axis as it is.
        float looseDialogPosOffset = -150;
        float storeButtonOffset = -200;
        float bottomButtonPosY = 200;

        // The store flag is fixed to false and ads require no batteries, so at most one button
        // shows and one of these two branches always runs.
        if (!showStoreButton && !showAdsButton && !showBatteriesButton)
        {
            // No recovery buttons are shown, so the dialog is centered and the title is hidden.
            looseDialogPosOffset = 0;
            showResurrectTitle = false;
        }
        else if (showStoreButton && !showAdsButton && !showBatteriesButton || !showStoreButton && showAdsButton && !showBatteriesButton || !showStoreButton && !showAdsButton && showBatteriesButton)
        {
            // A single button sits at y = 0, while the dialog stays at -150.
            bottomButtonPosY = 0;
            storeButtonOffset = 0;
        }

        RechargeTitle.SetActive(showResurrectTitle);
        AdsButton.gameObject.SetActive(showAdsButton);
        StoreButton.gameObject.SetActive(showStoreButton);
        BatteriesButton.gameObject.SetActive(showBatteriesButton);

        ChangePosition(LooseDialog, 9999, looseDialogPosOffset);
        ChangePosition(StoreButton, bottomButtonPosY, 9999);
        ChangePosition(AdsButton, storeButtonOffset, 9999);
        ChangePosition(BatteriesButton, storeButtonOffset, 9999);

        // Resetting the out trigger stops a stale restart or resurrect trigger from closing the
        // dialog as soon as it opens.
        animator.ResetTrigger(gameLooseOutHash);
        animator.SetTrigger(gameLooseInHash);
        UpdateChildrenColor();
        HideBackButton();
        HideLanternButton();
        GameManager.instance.DisablePlayerControls();

    }

    /// <summary>
    /// Overwrites only the axes that are not the 9999 sentinel. For example, (rt, 9999, -150) keeps
    /// x and sets y to -150.
    /// </summary>
    private void ChangePosition(RectTransform rt, float x, float y)
    {
        Vector3 position = rt.localPosition;

        if (x != 9999)
        {
            position.x = x;
        }

        if (y != 9999)
        {
            position.y = y;
        }

        rt.localPosition = position;
    }

    public void OnMainMenuInFinished()
    {
        // When the menu is fully in, input is turned off, back-to-menu subscribers run, and then
        // the cube is hidden.
        GameManager.instance.DisablePlayerControls();

        if (BackToMenuEvent != null)
        {
            BackToMenuEvent();
        }

        GameManager.instance.HideCube();
    }

    public void OnMainMenuInStarted()
    {
        GameManager.instance.DisablePlayerControls();
    }

    public void OnMainMenuOutFinished()
    {
        GameManager.instance.StartGame();
    }

    public void OnMainMenuOutStarted()
    {
        GameManager.instance.ShowCube();
    }

    public void OnGameLoseMenuFinished()
    {
        // Plays the resurrect sound only when this close of the lose menu came from OnResurrect.
        if (isResurrect)
        {
            SoundManager.instance.PlaySingle(AudioClipSfxEnum.Resurrect);
            isResurrect = false;
        }
    }

    public void ShowGameWinDialog()
    {
        narrating = false;
        // Picks a new random localized title before the win dialog animates in.
        winTitle.UpdateString();
        animator.SetTrigger(gameWinInHash);
    }

    public void OnShowGameOverBtns()
    {
        SoundManager.instance.PlaySingle(AudioClipSfxEnum.DischargeBtns);
    }

    public void OnRestart()
    {
		animator.SetTrigger(gameLooseOutHash);
	}

    public void OnResurrect()
    {
        // Subscribers run first, then an open store closes through the lose-dialog path. After
        // that the dialog slides out, the cube revives and controls come back.
        if (ResurrectEvent != null)
        {
            ResurrectEvent();
        }

        if (storeVisible)
        {
            OnClickButtonStoreInLoose(recolorScriptStore);
        }

        animator.SetTrigger(gameLooseOutHash);
        GameManager.instance.cube.Resurrect();
		isResurrect = true;
        ShowBackButton();
        GameManager.instance.EnablePlayerControls();
    }

    public void OnNextLevelButtonClick()
    {
        SoundManager.instance.PlaySingle(AudioClipSfxEnum.Play);
        animator.SetTrigger(gameWinOutHash);

        // GameManager moves to the next maze before SceneDirector is told about the click.
        GameManager.instance.NextMaze();
		SceneDirector.instance.OnNextLevelButtonClick();
    }

    public void OnRateButtonClick()
    {
        // Opens the link from ReleaseManager and logs a Firebase Analytics event.
        Application.OpenURL(ReleaseManager.instance.GetAppLink());
		Firebase.Analytics.FirebaseAnalytics.LogEvent("Buttons", "Rate", "button");
    }

    public void OnRestartButtonClick()
    {
        GameManager.instance.RestartGame();
    }

    public void OnAdsButtonClick()
    {
        // Shows the rewarded video only if it has loaded; otherwise the click does nothing.
        if (adManager.rewardBasedVideo.IsLoaded())
        {
            adManager.rewardBasedVideo.Show();
        }
    }

    public void ShowTutorial()
    {
        tutorialAnimator.SetTrigger(tutorialHash);
    }

	public void InitNarrator()
    {
		// Replaces the list, so any lines still waiting are dropped.
		narratorSayList = new List<string>();
    }

	public void AddNarratorSay(string text)
    {
		// Recreates a missing list, so lines can be added before InitNarrator runs.
		if (narratorSayList == null)
        {
			narratorSayList = new List<string>();
        }

		narratorSayList.Add(text);
    }

    public void StartNarration()
    {
		NarratorSay();
    }

    public void NarratorSayAnimEnd()
    {
		// When a line finishes, the flag is cleared and the next waiting line is pulled; an empty
		// queue stops narration.
		narrating = false;
		NarratorSay();
    }

	/// <summary>
	/// Plays queued lines in FIFO order, one at a time. A call made while a line is playing leaves
	/// the queue to that line's end handler, which pulls the next one. An empty queue clears the flag.
	/// </summary>
	private void NarratorSay()
    {
        if(narratorSayList.Count > 0 && !narrating)
        {
			NarratorSayAnimAndText(narratorSayList[0]);
			// The line is removed only after it starts, so NarratorCancel during playback leaves
			// the current line running.
			narratorSayList.RemoveAt(0);
        }
		else if (narratorSayList.Count == 0)
        {
			narrating = false;
        }
    }

    public void NarratorCancel()
    {
        // Drops only the waiting lines; the line already playing keeps narrating true until its
        // end handler runs.
        narratorSayList.Clear();
    }

    private void NarratorSayAnimAndText(string text)
    {
        narrating = true;
        // Looks up Text on every call, so the narrator object must carry a Text component.
        narrator.GetComponent<Text>().text = text;
        animator.SetTrigger(narratorSayHash);
    }

    public void OnWinMenuAppear()
    {
        
    }

    public void OnMainMenuTextAppear()
    {

    }

    public void ShowGameEndDialog()
    {
        // Input is turned off before the end dialog animates in.
        GameManager.instance.DisablePlayerControls();
        animator.SetTrigger(gameEndInHash);
    }

    public void ShowBackButton()
    {
		animator.ResetTrigger(backbuttonOutHash);
        animator.SetTrigger(backbuttonInHash);
    }

	public void HideBackButton()
    {
		animator.ResetTrigger(backbuttonInHash);
        animator.SetTrigger(backbuttonOutHash);
    }

	public void OnEndGameDialogOutFinish()
    {
    }

	public void FadeIn()
    {
		// Records the requested fade right away, before the animation has played.
		isFaded = true;
		animator.ResetTrigger(backgroundOutHash);
        animator.SetTrigger(backgroundInHash);
    }

    public void FadeOut()
    {
		isFaded = false;
		animator.ResetTrigger(backgroundInHash);
        animator.SetTrigger(backgroundOutHash);
    }

    public void ShowGetLantern() 
    {
		animator.ResetTrigger(getLanternOutHash);
        animator.SetTrigger(getLanternInHash);
    }

    public void HideGetLantern() 
    {
        animator.SetTrigger(getLanternOutHash);
	}

    [Obsolete]
    public void GetLanternButtonClick()
    {
        HideGetLantern();
    }

    public bool IsIdle()
    {
        // Reads layer 0; during a transition, Unity reports the state being left, so this is true
        // only once idle is current.
        return animator.GetCurrentAnimatorStateInfo(0).IsName("idle");
    }

    public bool IsInMainMenu()
    {
        // True while main_menu_in is the current state, which is when Escape quits.
        return animator.GetCurrentAnimatorStateInfo(0).IsName("main_menu_in");
    }

    private bool IsInState(string stateName)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

    public bool IsFaded()
    {
        return isFaded;
    }

    public void OnClickEndGameButton()
    {
        animator.SetTrigger(gameEndOutHash);
    }

    public void OnExitButtonClick()
    {
        Application.Quit();
    }

    public void OnClickMute()
    {
        // The bool returned by SoundManager.Mute picks the sprite: true shows SoundOff.
        if (SoundManager.instance.Mute())
        {
            MuteBtn.Image.sprite = MuteBtn.SoundOff;
        }
        else
        {
            MuteBtn.Image.sprite = MuteBtn.soundOn;
        }
    }

    public void OnLevelsGridButtonClick(Image image)
    {
        // Remembers the clicked image and disables its button until ToggleLevelsGridButton(true)
        // is called. An open store is closed first, then the menu rises with the grid or drops as
        // the grid hides.
        levelsGridImage = image;
        ToggleLevelsGridButton(false);

        if (storeVisible)
        {
            HideStore();
        }

        if (!levelsGridVisible)
        {
            MoveMenuUp();
            ShowLevelsGrid();
        }
        else
        {
            MoveMenuDown();
            HideLevelsGrid();
        }

        UpdateChildrenColor();
    }

    void ShowLevelsGrid()
    {
        levelsGridVisible = true;
        levelsGrid.ShowGrid();
        RecolorSprite recolor = levelsGridImage.GetComponent<RecolorSprite>();

        recolor.SetSelected(true);
    }

    void HideLevelsGrid()
    {
        levelsGridVisible = false;
        levelsGrid.HideGrid();

        RecolorSprite recolor = levelsGridImage.GetComponent<RecolorSprite>();
        recolor.SetSelected(false);
    }

    public void OnHideLevelsGrid()
    {
        // Handles the grid hiding by itself; the menu only drops if the store is not keeping it
        // raised.
        if (!storeVisible)
        {
            MoveMenuDown();
        }

        levelsGridVisible = false;
    }

    void MoveMenuUp()
    {
        animator.ResetTrigger(menuDownHash);
        animator.SetTrigger(menuUpHash);
    }

    void MoveMenuDown()
    {
        animator.ResetTrigger(menuUpHash);
        animator.SetTrigger(menuDownHash);
    }

    public void ToggleLevelsGridButton(bool value)
    {
        // Does nothing if the grid image has no Button.
        Button button = levelsGridImage.GetComponent<Button>();

        if (button != null)
        {
            button.interactable = value;
        }
    }

    public void OnButtonClickBack()
    {
        // Leaves a running game for the main menu: cancels the game, stops input, then reopens the
        // levels grid after 2 seconds.
        narrating = false;
        animator.ResetTrigger(menuUpHash);
        animator.ResetTrigger(menuOutHash);
        animator.SetTrigger(menuInHash);
        animator.SetTrigger(backbuttonOutHash);
        GameManager.instance.GameCancel();
        GameManager.instance.cube.OnGameOver();
        GameManager.instance.DisablePlayerControls();
        StartCoroutine(OpenLevelsGridWithDelay(2));
    }

    IEnumerator OpenLevelsGridWithDelay(float delay)
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 would hold the reopen.
        yield return new WaitForSeconds(delay);
        OnLevelsGridButtonClick(levelsGridImage);
    }


    public void OnButtonClickSettings(RecolorSprite recolorScript)
    {
        // Refreshes the mute sprite from the saved state, then toggles the panel and the button's
        // highlight together.
        MuteBtn.Image.sprite = SoundManager.instance.IsMute ? MuteBtn.SoundOff : MuteBtn.soundOn;
        recolorScriptPreferences = recolorScript;

        if (preferencesVisible)
        {
            animator.SetTrigger(preferencesOutHash);
            preferencesVisible = false;
            recolorScript.SetSelected(false);
        }
        else
        {
            animator.SetTrigger(preferencesInHash);
            preferencesVisible = true;
            recolorScript.SetSelected(true);
        }
    }


    public void OnButtonClickControlType()
    {
        // Flips between the two schemes; a stored int that matches neither case changes nothing.
        switch ((ControlType)SaveManager.Instance.ControlType)
        {
            case ControlType.Swipes: 
                ChangeControlType(ControlType.DPAD, controlTypeButton.dpad, controlTypeButton.dpadPressed);
                break;
            case ControlType.DPAD:
                ChangeControlType(ControlType.Swipes, controlTypeButton.swipe, controlTypeButton.swipePressed);
                break;
        }
    }

    public void InitPreferenceButtons()
    {
        // Re-applies the saved scheme's sprites without changing the scheme, so the button matches
        // the settings at Start.
        switch ((ControlType)SaveManager.Instance.ControlType)
        {
            case ControlType.Swipes:
                ChangeControlType(ControlType.Swipes, controlTypeButton.swipe, controlTypeButton.swipePressed);
                break;
            case ControlType.DPAD:
                ChangeControlType(ControlType.DPAD, controlTypeButton.dpad, controlTypeButton.dpadPressed);
                break;
        }
    }

    void ChangeControlType(ControlType type, Sprite normal, Sprite pressed)
    {
        SaveManager.Instance.ControlType = (int)type;
        controlTypeButton.Image.sprite = normal;
        // SpriteState is a struct, so the changed copy must be assigned back to the Button to take
        // effect.
        SpriteState buttonState = controlTypeButton.Image.GetComponent<Button>().spriteState;

        buttonState.pressedSprite = pressed;

        controlTypeButton.Image.GetComponent<Button>().spriteState = buttonState;
    }

    public void ShowDPAD()
    {
        animator.ResetTrigger(dpadOutHash);
        animator.SetTrigger(dpadInHash);
    }

    public void HideDPAD()
    {
        animator.SetTrigger(dpadOutHash);
        animator.ResetTrigger(dpadInHash);
    }

    public void OnClickButtonStoreInLoose(RecolorSprite recolorScript)
    {
        // Toggles the store first, then passes its new visibility to the lose dialog.
        OnClickButtonStore(recolorScript);
        LooseDialog.GetComponent<LooseDialog>().OnClickStore(this.animator, storeVisible);
    }

    public void OnClickButtonStore(RecolorSprite recolorScript)
    {
         recolorScriptStore = recolorScript;

        // With the menu already up, an open grid hides in place of the store or the menu drops;
        // otherwise the menu rises. For example, menu up, grid open and store closed leads to the
        // grid hiding, the store showing and the menu staying up.
        if (IsInState("main_menu_up"))
        {
            if (levelsGridVisible)
            {
                HideLevelsGrid();
            }
            else
            {
                MoveMenuDown();
            }
        }
        else
        {
            MoveMenuUp();
        }

        if (storeVisible)
        {
            HideStore();
        }
        else
        {
            ShowStore();
        }
    }

    void HideStore()
    {
        storeUI.HideStore();
        storeVisible = false;
        // recolorScriptStore is set by OnClickButtonStore; storeVisible is only true after
        // ShowStore, so it is set whenever this runs.
        recolorScriptStore.SetSelected(false);
    }

    void ShowStore()
    {
        storeUI.ShowStore();
        storeVisible = true;
        recolorScriptStore.SetSelected(true);
    }

    public void UpdateBatteriesCounterInStore(string newValue)
    {
    }
    
    public void OnButtonClickUseBattery()
    {
        // Invoked without a null check; subscribers spend a battery, then the usual resurrect path
        // runs.
        BatteryButtonClickEvent(BatteriesButton);
        OnResurrect();
    }

    public void UpdateBatteriesCounter()
    {
         // Asks again for the energy state and leaves exactly one of the ads or battery buttons
         // active, without changing the layout.
         bool showBatteriesButton = UpdateEnergyGameOverEvent(BatteriesButton);
    

        AdsButton.gameObject.SetActive(!showBatteriesButton);
        BatteriesButton.gameObject.SetActive(showBatteriesButton);
    }

    public void OnCommertialDialogUp()
    {
        // Passes animation phases on to the commercial dialog.
        CommertialDialog.OnCommertialDialogUp();
    }

    public void OnCommertialDialogDown()
    {
        CommertialDialog.OnCommertialDialogDown();
    }

    public void OnButtonClickUseLantern()
    {
        // Turns on the illuminator and hides its button on the same click.
        GameManager.instance.cube.IlluminatorTurnOn();
		HideLanternButton();
    }

    public void OnPickUpLantern()
    {
        ShowLanternButton();
    }

    public void ShowLanternButton()
    {
        // The button shows only while the saved illuminator count is not zero.
        if (SaveManager.Instance.IlluminatorCount != 0)
        {
            animator.ResetTrigger(lanternButtonOutHash);
			animator.SetTrigger(lanternButtonInHash);
        }
    }

    public void HideLanternButton()
    {
        animator.ResetTrigger(lanternButtonInHash);
        animator.SetTrigger(lanternButtonOutHash);
    }
}

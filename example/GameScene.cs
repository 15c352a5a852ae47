/*
 * Drives the built scene from text commands. Run splits a line into words, Execute dispatches on
 * the first one, and each handler feeds touches, keys or button clicks into Host and then advances
 * frames through Step, RunFor or Settle. While frames run, OnLog and OnStateEntered append to one
 * shared output buffer: what the game logs, which screens enter, and what the narrator or store
 * says. Run then drains that buffer, so each command returns only what happened during it. Button
 * commands are gated by ScreenOf predicates over the canvas animator's remembered states, and
 * Status and Map turn the game and maze into readable text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's one scene, built out of the real classes as Unity would load it, and the player's
/// commands on it. The example and the tests build the very same scene.
///
/// The constructor does not reset the engine, so prefs loaded before it stay:
/// Host.Reset(); Host.LoadPrefs(file); new GameScene(). GameScene.Create does the three at once.
/// </summary>
public partial class GameScene
{
    // Managers
    public GameManager gameManager;
    public SaveManager saveManager;
    public SoundManager soundManager;
    public ColorManager colorManager;
    public SceneDirector sceneDirector;
    public AdManager adManager;
    public FirebaseRemoteControlInit firebaseInit;
    public ReleaseManager releaseManager;
    public PurchaseManager purchaseManager;
    public StoryTellerEventsManager storyTeller;
    public PopUpEventsManager popUpEvents;
    public ButtonsStyle buttonsStyle;

    // Maze
    public MazeGenerator mazeGenerator;
    public Maze mazePrefab;

    // Cube, camera, music
    public Cube cube;
    public CubeControl cubeControl;
    public Animator cubeAnimator;
    public Lantern lantern;
    public Crumbs crumbs;
    public CameraController cameraController;
    public CubeActionsControl cubeActions;
    public AudioSourceFader musicFader;

    // Canvas
    public UIManager ui;
    public Animator canvasAnimator;
    public Text narratorText;
    public LocalizedTextRandom winTitle;
    public LooseDialog looseDialog;
    public CommertialBrakeDialog commercialDialog;
    public LevelsGrid levelsGrid;
    public StoreUI store;

    // The scene's buttons by command word ("start", "buy noads", ...).
    public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    // The last state entered on each animator layer.
    readonly Dictionary<(Animator, int), string> states = new Dictionary<(Animator, int), string>();
    /// <summary>
    /// Filled by OnLog, OnStateEntered and Step while frames run. TakeOutput empties it, so each
    /// Run returns only the lines noted since the previous command.
    /// </summary>
    readonly StringBuilder output = new StringBuilder();
    /// <summary>
    /// Time.time at the last entry on the canvas screens layer. The restart, ads and battery
    /// commands use it to wait 1 s into the lose dialog.
    /// </summary>
    float screenEnteredAt;
    /// <summary>
    /// The commercial dialog's activeSelf as Step last saw it, so Step reports only changes rather
    /// than every frame.
    /// </summary>
    bool commercialUp;
    bool quit;

    /// <summary>True once the game quit (Application.Quit) or the `quit` command came.</summary>
    public bool Quit
    {
        // Either flag ends Program's input loop. Host.QuitRequested also cuts RunFor and Settle
        // short, but the quit command's own flag does not.
        get { return quit || Host.QuitRequested; }
    }

    /// <summary>A fresh engine with the prefs of that file (none: empty prefs), and the scene.</summary>
    public static GameScene Create(string prefsFile = null, string resourcesPath = null, bool animatedControl = false)
    {
        // The order matters: Reset first so the prefs loaded next are not wiped, and the scene
        // last so it starts from those prefs.
        Host.Reset();
        if (prefsFile != null)
        {
            Host.LoadPrefs(prefsFile);
        }
        return new GameScene(resourcesPath, animatedControl);
    }

    public GameScene(string resourcesPath = null, bool animatedControl = false)
    {
        if (resourcesPath != null)
        {
            Host.ResourcesPath = resourcesPath;
        }

        // These are static events. Detach removes all three when Host resets, so a scene from
        // before a reset no longer writes into its buffer or reacts to state changes.
        Host.Log += OnLog;
        Animator.StateEntered += OnStateEntered;
        Host.Resetting += Detach;

        Host.BeginScene();
        BuildScene(animatedControl);
        Host.EndScene();
    }

    void Detach()
    {
        Host.Log -= OnLog;
        Animator.StateEntered -= OnStateEntered;
        Host.Resetting -= Detach;
    }

    void OnLog(string line)
    {
        output.AppendLine(line);
    }

    void OnStateEntered(Animator animator, int layer, string state)
    {
        // Compared against StateOf before storing. A layer's first entry into its own entry state,
        // such as "start", therefore counts as unchanged.
        bool changed = StateOf(animator, layer) != state;
        states[(animator, layer)] = state;
        // This runs before any change check, so re-entering the same screen state also restarts
        // the lose-dialog clock.
        if (animator == canvasAnimator && layer == ScreensLayer)
        {
            screenEnteredAt = Time.time;
        }

        if (animator == canvasAnimator)
        {
            // narrator_say is reported on every entry, with whatever the narrator Text holds at
            // that moment. Other canvas states are reported only when they differ from the last
            // one, and never on the narrator layer, so narrator_idle stays silent.
            if (state == "narrator_say")
            {
                output.AppendLine("narrator: " + narratorText.text);
            }
            else if (layer != NarratorLayer && changed)
            {
                output.AppendLine("ui: " + state + ScreenDetail(state));
            }
        }
        else if (animator == ui.tutorialAnimator && state == "swipe_tutorial")
        {
            output.AppendLine("ui: swipe_tutorial");
        }
        else if (store != null && animator == store.GetComponent<Animator>() && state == "say_thanks")
        {
            output.AppendLine("store: " + store.thanksText.text);
        }
    }

    // What a dialog shows as it comes up: the win title, the lose dialog's buttons.
    string ScreenDetail(string state)
    {
        // The win title is quoted as it stands on its Text, which LocalizedTextRandom fills from
        // one of its keys.
        if (state == "game_win_in")
        {
            return " \"" + winTitle.GetComponent<Text>().text + "\"";
        }
        if (state == "game_loose_in")
        {
            // Buttons are listed in the dialog's order, and restart is always added last. With
            // only the ads and store buttons active, this returns " (buttons: ads, store,
            // restart)".
            List<string> shown = new List<string>();
            if (ui.AdsButton.gameObject.activeSelf) shown.Add("ads");
            // Passing true also finds the count Text when it is inactive. Its text is the energy
            // count the lose dialog wrote.
            if (ui.BatteriesButton.gameObject.activeSelf) shown.Add("battery " + ui.BatteriesButton.GetComponentInChildren<Text>(true).text);
            if (ui.StoreButton.gameObject.activeSelf) shown.Add("store");
            shown.Add("restart");
            return " (buttons: " + string.Join(", ", shown) + ")";
        }
        return "";
    }

    /// <summary>The current state of an animator layer (its entry state until another is entered).</summary>
    public string StateOf(Animator animator, int layer)
    {
        string state;
        // A layer that has entered no state yet falls back to its entry state.
        if (states.TryGetValue((animator, layer), out state))
        {
            return state;
        }
        return FirstState(animator, layer);
    }

    string FirstState(Animator animator, int layer)
    {
        if (animator == canvasAnimator)
        {
            // The array is indexed by layer number, so its order must match the layer constants.
            // Index 0 is ScreensLayer's "start" and index 9 is LooseDialogLayer's
            // "loose_dialog_back"; a layer above 9 throws IndexOutOfRangeException.
            string[] entries = { "start", "game_end_out", "narrator_idle", "background_out", "backbutton_out",
                "preferences_out", "dpad_out", "lantern_button_out", "get_lantern_out", "loose_dialog_back" };
            return entries[layer];
        }
        // Animators other than the canvas have no known entry state, so an empty string means
        // nothing has been entered yet.
        return "";
    }

    public string ScreenState
    {
        get { return StateOf(canvasAnimator, ScreensLayer); }
    }

    bool PanelIn(int layer)
    {
        // A panel counts as shown once its _in state has been entered. On the screens layer,
        // states such as game_win_in match as well.
        return StateOf(canvasAnimator, layer).EndsWith("_in");
    }

    // ---- Frames ----

    /// <summary>Runs frames for that long, noting what shows up on screen meanwhile.</summary>
    public void RunFor(float seconds)
    {
        // The frame count is rounded from the fixed frame time. If DeltaTime were 0.02 s, 1.5 s
        // would be 75 frames, and a duration under half a frame would run none.
        int frames = (int)Math.Round(seconds / Host.DeltaTime);
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Step();
        }
    }

    void Step()
    {
        Host.Step();

        // Checked after every single frame, so a break that opens and closes during one command
        // still yields both lines.
        if (commercialDialog != null && commercialDialog.gameObject.activeSelf != commercialUp)
        {
            commercialUp = commercialDialog.gameObject.activeSelf;
            output.AppendLine(commercialUp ? "ui: commercial break" : "ui: commercial break over");
        }
    }

    // Runs until the cube has been still for a few frames (at least min, at most max seconds).
    void Settle(float min, float max)
    {
        // Counts consecutive frames without movement and resets to 0 whenever cubeControl reports
        // moving.
        int still = 0;
        int minFrames = (int)Math.Round(min / Host.DeltaTime);
        int maxFrames = (int)Math.Round(max / Host.DeltaTime);
        for (int i = 0; i < maxFrames && !Host.QuitRequested; i++)
        {
            Step();
            still = cubeControl.isMoving ? 0 : still + 1;
            // Stopping needs both conditions: min has elapsed and 5 still frames have come in a
            // row. A cube that never moved still runs until min, and one that keeps moving stops
            // at max.
            if (i + 1 >= minFrames && still >= 5)
            {
                break;
            }
        }
    }

    string TakeOutput()
    {
        string text = output.ToString();
        output.Clear();
        return text;
    }

    // ---- Commands ----

    public const string Help =
        "commands: wait S | swipe north|east|south|west [S] | key up|down|left|right [S] | tap | back |\n" +
        "  start | next | restart | ads | battery | lantern | menu | levels | level N | settings | mute | control |\n" +
        "  store | buy noads|energy10|energy30|infinity | restore | rate | endgame | exit |\n" +
        "  editor generate W H | editor save | editor load N | editor prev | editor next | status | map | help | quit";

    /// <summary>Runs one command and returns what the player sees and hears meanwhile.</summary>
    public string Run(string command)
    {
        // Spaces and tabs separate words, and runs of them collapse. A blank line only returns the
        // output that built up since the last command.
        string[] words = command.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return TakeOutput();
        }

        string result = null;
        try
        {
            // Only the command word is lowercased here. Arguments keep their case until the
            // handler lowers them.
            result = Execute(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
        }
        catch (FormatException)
        {
            // Number throws FormatException for text like "abc". The message follows whatever
            // output the partial command produced.
            result = "bad number in: " + command;
        }

        // Output noted during the command comes first, then the handler's own result on a line of
        // its own.
        string text = TakeOutput();
        if (!string.IsNullOrEmpty(result))
        {
            text += result + "\n";
        }
        return text;
    }

    string Execute(string word, string[] args)
    {
        switch (word)
        {
            case "wait":
                // Without an argument, wait runs 1 s.
                RunFor(args.Length > 0 ? Number(args[0]) : 1f);
                return null;
            case "swipe":
                return Swipe(args);
            case "key":
                return Key(args);
            case "tap":
                return Tap();
            case "back":
                // Escape is held for exactly one frame, so the game sees a single press. The 1.5 s
                // that follows lets the resulting transition play.
                Host.SetKey(KeyCode.Escape, true);
                Step();
                Host.SetKey(KeyCode.Escape, false);
                RunFor(1.5f);
                return null;
            case "status":
                return Status();
            case "map":
                return Map();
            case "editor":
                return Editor(args);
            case "help":
                return Help;
            case "quit":
                // This only sets the flag. Program's loop reads Quit and stops asking for lines.
                quit = true;
                return null;
            case "buy":
                // Purchases are gated only on the store being visible. The button key is "buy "
                // plus the lowercased id, for example "buy noads".
                return args.Length > 0 ? Press("buy " + args[0].ToLowerInvariant(), () => ui.storeVisible) : "buy what? " + Help;
            case "level":
                // The cast truncates, so "level 2.7" presses level 2.
                return args.Length > 0 ? PressLevel((int)Number(args[0])) : "level what?";
            default:
                // Any other word is a button command only if ScreenOf knows when it can be
                // pressed.
                Func<bool> screenUp = ScreenOf(word);
                if (screenUp == null)
                {
                    return "unknown command: " + word + "\n" + Help;
                }
                return Press(word, screenUp);
        }
    }

    static float Number(string text)
    {
        // Invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // When each button can be pressed: its screen or panel is shown.
    Func<bool> ScreenOf(string button)
    {
        switch (button)
        {
            case "start":
            case "levels":
            case "settings":
            case "store":
            case "rate":
            case "exit":
                // The main menu's buttons work while it is in or sliding up or down, not while it
                // is going out.
                return () => ScreenState == "main_menu_in" || ScreenState == "main_menu_up" || ScreenState == "main_menu_down";
            case "mute":
            case "control":
                // The mute and control commands work only while the settings panel is in.
                return () => PanelIn(PreferencesLayer);
            case "restore":
                return () => ui.storeVisible;
            case "next":
                // Not under the game-end dialog or the commercial break.
                return () => ScreenState == "game_win_in" && !PanelIn(GameEndLayer) && !commercialDialog.gameObject.activeSelf;
            case "restart":
            case "ads":
            case "battery":
                // The lose dialog's buttons come up 1 s into its animation (OnShowGameOverBtns).
                return () => ScreenState == "game_loose_in" && Time.time - screenEnteredAt >= 1f;
            case "lantern":
                return () => PanelIn(LanternButtonLayer);
            case "menu":
                return () => PanelIn(BackButtonLayer);
            case "endgame":
                return () => PanelIn(GameEndLayer);
        }
        return null;
    }

    string Press(string name, Func<bool> screenUp)
    {
        Button button;
        // There are three gates in order: the button is registered, its screen is up, and it is
        // active in the hierarchy and interactable. Failing any gate returns a message and nothing
        // is clicked.
        if (!buttons.TryGetValue(name, out button))
        {
            return "no such button: " + name;
        }
        if (!screenUp() || !button.gameObject.activeInHierarchy || !button.interactable)
        {
            return "can't press " + name + " now";
        }
        Click(button);

        // The settings buttons show their state by their icon.
        if (name == "mute")
        {
            return "icon: " + ui.MuteBtn.Image.sprite.name;
        }
        if (name == "control")
        {
            return "icon: " + ui.controlTypeButton.Image.sprite.name;
        }
        // && binds tighter than ||, so this means "store opened the store" or "any purchase".
        // Either way the line shows the counter and prices after the click.
        if (name == "store" && ui.storeVisible || name.StartsWith("buy "))
        {
            return StoreLine();
        }
        return null;
    }

    // The store's counter and each button's price, currency and whether it can be pressed.
    string StoreLine()
    {
        // This gives one segment per purchase button in StoreUI's order: id, then the price Text
        // (the currency Text's parent), then the currency Text, plus " (off)" when the button is
        // not interactable.
        StringBuilder s = new StringBuilder("store: batteries " + store.counter.text);
        for (int i = 0; i < store.purchaseButtons.Length; i++)
        {
            Button button = store.purchaseButtons[i];
            s.Append("; " + button.GetComponent<PurchaseButton>().purchaseID + " "
                + store.purchasePrices[i].transform.parent.GetComponent<Text>().text + " " + store.purchasePrices[i].text
                + (button.interactable ? "" : " (off)"));
        }
        return s.ToString();
    }

    string PressLevel(int level)
    {
        // Inactive buttons are included, so the index stays aligned with the level number: level 1
        // is element 0.
        Button[] levelButtons = levelsGrid.grid.GetComponentsInChildren<Button>(true);
        if (!ui.levelsGridVisible || level < 1 || level > levelButtons.Length
            || !levelButtons[level - 1].gameObject.activeInHierarchy || !levelButtons[level - 1].interactable)
        {
            return "can't press level " + level + " now";
        }
        Click(levelButtons[level - 1]);
        return null;
    }

    // A finger on the button: pressed (shrinks), released (springs back), clicked; then 1.5 s.
    void Click(Button button)
    {
        // Click builds its pointer data from EventSystem.current, the event system the scene build
        // creates last.
        PointerEventData data = new PointerEventData(EventSystem.current);
        UIButtonClick press = button.GetComponent<UIButtonClick>();
        if (press != null)
        {
            press.OnPointerDown(data);
        }
        // The 0.1 s between down and up lets the press animation run before the click fires.
        RunFor(0.1f);
        if (press != null)
        {
            press.OnPointerUp(data);
        }
        button.OnPointerClick(data);
        RunFor(1.5f);
    }

    // ---- Touches and keys ----

    static readonly Vector2 ScreenCentre = new Vector2(540, 960);

    static Vector2 SwipeStep(string direction)
    {
        // Diagonal moves on screen, as the swipe control reads them.
        switch (direction)
        {
            // Each Moved frame shifts both axes by 30 px. Five of them cover 150 px on each axis,
            // about 212 px along the diagonal.
            case "north": return new Vector2(30, 30);
            case "east": return new Vector2(30, -30);
            case "south": return new Vector2(-30, -30);
            case "west": return new Vector2(-30, 30);
        }
        return Vector2.zero;
    }

    string Swipe(string[] args)
    {
        Vector2 step = args.Length > 0 ? SwipeStep(args[0].ToLowerInvariant()) : Vector2.zero;
        // A missing or unknown direction yields Vector2.zero, which is taken here as bad input.
        if (step == Vector2.zero)
        {
            return "swipe north|east|south|west [S]";
        }

        // Began, five Moved frames (about 210 px), Ended.
        Vector2 position = ScreenCentre;
        // Every Touch call steps one frame, so a swipe takes seven frames before the wait.
        Touch(TouchPhase.Began, position, Vector2.zero);
        for (int i = 0; i < 5; i++)
        {
            position += step;
            Touch(TouchPhase.Moved, position, step);
        }
        Touch(TouchPhase.Ended, position, Vector2.zero);

        // With S: only that long; else until the cube rests (at least 0.5 s, so two swipes are
        // never read as a double tap).
        if (args.Length > 1)
        {
            RunFor(Number(args[1]));
        }
        else
        {
            Settle(0.5f, 10f);
        }
        return CubeLine();
    }

    string Tap()
    {
        // Began and Ended come on two successive frames at the same spot with no movement,
        // followed by 0.2 s.
        Touch(TouchPhase.Began, ScreenCentre, Vector2.zero);
        Touch(TouchPhase.Ended, ScreenCentre, Vector2.zero);
        RunFor(0.2f);
        return null;
    }

    void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        Touch touch = new Touch();
        // Every touch here uses the single finger with id 0.
        touch.fingerId = 0;
        touch.phase = phase;
        touch.position = position;
        touch.deltaPosition = delta;
        Host.SetTouches(touch);
        // Stepping right after setting the touch makes each phase last exactly one frame.
        Step();
    }

    string Key(string[] args)
    {
        KeyCode key;
        switch (args.Length > 0 ? args[0].ToLowerInvariant() : "")
        {
            case "up": key = KeyCode.UpArrow; break;
            case "down": key = KeyCode.DownArrow; break;
            case "left": key = KeyCode.LeftArrow; break;
            case "right": key = KeyCode.RightArrow; break;
            default: return "key up|down|left|right [S]";
        }

        // Held long enough for one cell by default.
        float seconds = args.Length > 1 ? Number(args[1]) : 0.1f;
        Host.SetKey(key, true);
        RunFor(seconds);
        Host.SetKey(key, false);
        // Settling after release lets the cube finish the cell it started, for at least 0.2 s and
        // at most 10 s.
        Settle(0.2f, 10f);
        return CubeLine();
    }

    string CubeLine()
    {
        return "cube: (" + cubeControl.coordinates + ") charge " + cube.charge;
    }

    // ---- What the player sees ----

    public string Status()
    {
        StringBuilder s = new StringBuilder();
        // LevelNumber is zero-based but shown one-based, so LevelNumber 0 prints "level 1 of"
        // followed by levelsCount.
        s.AppendLine("level " + (gameManager.LevelNumber + 1) + " of " + gameManager.levelsCount
            + ", cube (" + cubeControl.coordinates + "), charge " + cube.charge
            + (saveManager.InfinityCount ? " (infinite)" : "") + (cube.discharged ? " (discharged)" : ""));
        // The lantern counts as lit once the chandelier light reaches lantern.brightIntensity.
        s.AppendLine("colour " + cube.color + " (UI " + colorManager.GetCurrentColorAsEnum() + "), game "
            + (gameManager.gameRunning ? "running" : "not running") + ", camera " + cameraController.cameraState
            + ", control " + (saveManager.ControlType == 0 ? "swipes" : "dpad") + (soundManager.IsMute ? ", muted" : "")
            + (cube.chandelierLight.intensity >= lantern.brightIntensity ? ", lantern lit" : "")
            + (cubeControl.IsBoosted ? ", boosted" : ""));
        // The saved level and colour come from PlayerPrefs. When they are not stored, they fall
        // back to the save manager's level and its first-start colour, and the level is shown
        // one-based.
        s.AppendLine("energy " + saveManager.EnergyCount + ", lanterns " + saveManager.IlluminatorCount
            + ", saved level " + (PlayerPrefs.GetInt(PrefsTags.SAVED_LEVEL, saveManager.LevelNumber) + 1) + " "
            + (CellColorEnum)PlayerPrefs.GetInt(PrefsTags.SAVED_COLOR, (int)saveManager.firstStartColor));

        // Each open panel is named here, and the screen line lists them after "open:" only if
        // there is at least one.
        List<string> panels = new List<string>();
        if (PanelIn(GameEndLayer)) panels.Add("game end");
        if (PanelIn(BackButtonLayer)) panels.Add("back button");
        if (PanelIn(PreferencesLayer)) panels.Add("settings");
        if (PanelIn(DpadLayer)) panels.Add("dpad");
        if (PanelIn(LanternButtonLayer)) panels.Add("lantern button");
        if (PanelIn(BackgroundLayer)) panels.Add("faded");
        if (ui.levelsGridVisible) panels.Add("levels grid");
        if (ui.storeVisible) panels.Add("store");
        if (commercialDialog.gameObject.activeSelf) panels.Add("commercial break");
        s.Append("screen " + ScreenState + (panels.Count > 0 ? "; open: " + string.Join(", ", panels) : ""));
        return s.ToString();
    }

    public string Map()
    {
        Maze maze = gameManager.currentMaze;
        if (maze == null || maze.cells == null)
        {
            return "no maze loaded";
        }

        Dictionary<(int, int), char> enemies = new Dictionary<(int, int), char>();
        foreach (EnemyAI enemy in maze.GetComponentsInChildren<EnemyAI>(true))
        {
            // Each enemy is placed by its offset from the maze root, rounded to whole units, and
            // matched against cell (x, z).
            Vector3 local = enemy.transform.position - maze.transform.position;
            enemies[(Mathf.RoundToInt(local.x), Mathf.RoundToInt(local.z))] = 'X';
        }

        StringBuilder s = new StringBuilder();
        List<string> coloured = new List<string>();
        // Rows print from the highest z down, so higher z is at the top of the map.
        for (int z = maze.size.z; z >= 0; z--)
        {
            for (int x = 0; x <= maze.size.x; x++)
            {
                MazeCell cell = maze.cells[x, z];
                char c = CellChar(cell);
                if (enemies.ContainsKey((x, z)))
                {
                    c = 'X';
                }
                // The cube's @ overrides an enemy's X. It is drawn only while the cube object is
                // active.
                if (cube.gameObject.activeInHierarchy && cubeControl.coordinates.x == x && cubeControl.coordinates.z == z)
                {
                    c = '@';
                }
                s.Append(c);

                // Doors and exit doors are always listed with their colour, but a battery only
                // while it has not been picked up.
                if (cell != null && (cell.cellType == CellType.Door || cell.cellType == CellType.DoorWithExit
                    || cell.cellType == CellType.GreatDoorWithExit || (cell.cellType == CellType.Battery && CellChar(cell) == 'B')))
                {
                    coloured.Add((cell.cellType == CellType.Battery ? "battery" : "door") + " (" + cell.coordinates + ") " + cell.cellColor);
                }
            }
            s.AppendLine();
        }
        s.Append(string.Join("; ", coloured));
        return s.ToString();
    }

    static char CellChar(MazeCell cell)
    {
        if (cell == null)
        {
            // A missing cell prints as a space.
            return ' ';
        }
        switch (cell.cellType)
        {
            case CellType.Wall: return '#';
            case CellType.Door: return 'D';
            case CellType.Exit:
            case CellType.DoorWithExit:
            case CellType.GreatDoorWithExit: return 'E';
            // Picked-up items print as floor, using ItemLeft.
            case CellType.Battery: return ItemLeft<Battery>(cell) ? 'B' : '.';
            case CellType.Booster: return ItemLeft<Booster>(cell) ? 'S' : '.';
            case CellType.Illuminator: return ItemLeft<Illuminator>(cell) ? 'L' : '.';
            case CellType.CrumbsIncreaser: return ItemLeft<CrumbsIncreaser>(cell) ? 'C' : '.';
        }
        return '.';
    }

    // An item is gone once picked up: its model is switched off, later the item itself.
    static bool ItemLeft<T>(MazeCell cell) where T : Component
    {
        // Passing true includes inactive children. An item counts as gone if its object is
        // switched off or its model renderer is disabled, and an item with no MeshRenderer counts
        // as still there.
        T item = cell.GetComponentInChildren<T>(true);
        if (item == null || !item.gameObject.activeSelf)
        {
            return false;
        }
        MeshRenderer model = item.GetComponentInChildren<MeshRenderer>(true);
        return model == null || model.enabled;
    }

    // ---- The maze editor's inspector buttons ----

    string Editor(string[] args)
    {
        string what = args.Length > 0 ? args[0].ToLowerInvariant() : "";
        switch (what)
        {
            case "generate":
                if (args.Length < 3)
                {
                    return "editor generate W H";
                }
                // Both sizes are truncated to int before generating.
                mazeGenerator.size = new IntVector2((int)Number(args[1]), (int)Number(args[2]));
                mazeGenerator.GenerateNewMaze();
                Step();
                return Map();
            case "save":
                mazeGenerator.SaveAsMazeData();
                return MazeDataJson(mazeGenerator.data);
            case "load":
                if (args.Length < 2)
                {
                    return "editor load N";
                }
                // The command is one-based and the generator's level number is zero-based, so
                // "editor load 3" stores 2.
                mazeGenerator.currentLevelNumber = (int)Number(args[1]) - 1;
                mazeGenerator.LoadMaze();
                Step();
                return mazeGenerator.mazeName + "\n" + Map();
            case "prev":
                // SendMessage calls the generator's LoadPrevious and LoadNext by name, as the
                // inspector buttons do.
                mazeGenerator.SendMessage("LoadPrevious");
                Step();
                return mazeGenerator.mazeName + "\n" + Map();
            case "next":
                mazeGenerator.SendMessage("LoadNext");
                Step();
                return mazeGenerator.mazeName + "\n" + Map();
        }
        return "editor generate W H | editor save | editor load N | editor prev | editor next";
    }

    static string MazeDataJson(MazeData data)
    {
        // An anonymous object carries just these six values. IncludeFields makes System.Text.Json
        // also write public fields inside them, such as vector components, which it skips by
        // default.
        var fields = new
        {
            data.size,
            data.playerStartCoordinates,
            data.exitDoorCoordinates,
            data.cellsType,
            data.cellsColor,
            data.cellsRotationsY
        };
        return JsonSerializer.Serialize(fields, new JsonSerializerOptions { IncludeFields = true });
    }
}

/*
 * Builds the whole scene by hand, in this order: managers, sound, the cube, the maze generator
 * with its cell prefabs, the camera, the canvas and finally the EventSystem. Each Build method
 * creates objects through NewObject or UIObject, adds components, and sets the fields an inspector
 * would. The pieces the command side needs are stored in GameScene's public fields. Animators get
 * named states with durations, follow-up states and timed events, and the canvas uses the layer
 * constants that StateOf, FirstState and PanelIn also rely on. AddButton records every pressable
 * button under its command word for Press.
 */
using System.Collections.Generic;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scene as Unity would load it: every object, component and inspector value. Called between
/// Host.BeginScene and Host.EndScene, so nothing is awakened before it is all wired.
/// </summary>
public partial class GameScene
{
    // Canvas animator layers (layer 0 shows the screens).
    public const int ScreensLayer = 0, GameEndLayer = 1, NarratorLayer = 2, BackgroundLayer = 3, BackButtonLayer = 4,
        PreferencesLayer = 5, DpadLayer = 6, LanternButtonLayer = 7, GetLanternLayer = 8, LooseDialogLayer = 9;

    /// <summary>
    /// RollStates is paired by index with RollMoves: forward moves +z one cell, right +x, back -z
    /// and left -x.
    /// </summary>
    static readonly string[] RollStates = { "forward", "right", "back", "left" };
    static readonly Vector3[] RollMoves = { new Vector3(0, 0, 1), new Vector3(1, 0, 0), new Vector3(0, 0, -1), new Vector3(-1, 0, 0) };

    /// <summary>
    /// One material is shared by the maze's own renderer and every wall. It is made first in
    /// BuildScene because WallItem and BuildMazeGenerator read it.
    /// </summary>
    Material wallMaterial;
    /// <summary>
    /// The inactive holder that every prefab is parented under, so prefabs never run themselves.
    /// </summary>
    Transform prefabs;

    void BuildScene(bool animatedControl)
    {
        wallMaterial = Placeholders.Material("Wall");

        // Prefabs live under an inactive holder: never awakened or updated, only their clones.
        GameObject prefabHolder = new GameObject("Prefabs");
        // The holder is switched off before anything is parented to it, so no prefab is ever
        // active in the hierarchy.
        prefabHolder.SetActive(false);
        prefabs = prefabHolder.transform;

        // Order matters where one builder reads another's fields. BuildMazeGenerator needs
        // gameManager, colorManager and cube, BuildCamera targets the cube, and BuildStore hands
        // the store to purchaseManager.
        BuildManagers();
        BuildSound();
        BuildCube(animatedControl);
        BuildMazeGenerator();
        BuildCamera();
        BuildCanvas();

        // Click later builds its PointerEventData from EventSystem.current.
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    // ---- Managers ----

    void BuildManagers()
    {
        gameManager = NewObject("GameManager").AddComponent<GameManager>();

        saveManager = NewObject("SaveManager").AddComponent<SaveManager>();
        // Status falls back to this colour when no saved colour is stored.
        saveManager.firstStartColor = CellColorEnum.Teal;
        saveManager.StartedCrumbsLenth = 2;

        colorManager = NewObject("ColorManager").AddComponent<ColorManager>();
        sceneDirector = NewObject("SceneDirector").AddComponent<SceneDirector>();

        firebaseInit = NewObject("FirebaseRemoteControlInit").AddComponent<FirebaseRemoteControlInit>();
        adManager = NewObject("AdManager").AddComponent<AdManager>();
        // The ad manager gets the Firebase object directly, wired before EndScene lets any script
        // start.
        adManager.FirebaseRC = firebaseInit;

        NewObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();

        releaseManager = NewObject("ReleaseManager").AddComponent<ReleaseManager>();
        releaseManager.store = AppStore.GooglePlay;

        purchaseManager = NewObject("PurchaseManager").AddComponent<PurchaseManager>();
        storyTeller = NewObject("StoryTellerEventsManager").AddComponent<StoryTellerEventsManager>();
        popUpEvents = NewObject("PopUpEventsManager").AddComponent<PopUpEventsManager>();

        buttonsStyle = NewObject("ButtonsStyle").AddComponent<ButtonsStyle>();
    }

    void BuildSound()
    {
        GameObject go = NewObject("SoundManager");
        soundManager = go.AddComponent<SoundManager>();
        // The effects and step sources are children of the sound manager's object; music gets an
        // object of its own below.
        soundManager.efxSource = NewObject("Efx", go.transform).AddComponent<AudioSource>();
        soundManager.StepsSource = NewObject("Steps", go.transform).AddComponent<AudioSource>();

        soundManager.DoorOpen = Placeholders.Clip("DoorOpen");
        soundManager.DoorClose = Placeholders.Clip("DoorClose");
        soundManager.Ressurect = Placeholders.Clip("Resurrect");
        soundManager.DischargeText = Placeholders.Clip("DischargeText");
        soundManager.DischargeBtns = Placeholders.Clip("DischargeBtns");
        soundManager.Win = Placeholders.Clip("Win");
        soundManager.PickUp = Placeholders.Clip("PickUp");
        soundManager.Play = Placeholders.Clip("Play");
        soundManager.Recolor = Placeholders.Clip("Recolor");
        soundManager.StoryTeller = Placeholders.Clip("StoryTeller");
        // The step sounds are an array of three clips.
        soundManager.Steps = new AudioClip[] { Placeholders.Clip("Step1"), Placeholders.Clip("Step2"), Placeholders.Clip("Step3") };

        GameObject music = NewObject("Music");
        AudioSource musicSource = music.AddComponent<AudioSource>();
        soundManager.musicSource = musicSource;
        // The fader and the sound manager share one AudioSource, so fading affects the music the
        // manager plays.
        musicFader = music.AddComponent<AudioSourceFader>();
        musicFader.source = musicSource;
    }

    // ---- The cube ----

    void BuildCube(bool animatedControl)
    {
        GameObject holder = NewObject("CubeHolder");

        GameObject go = NewObject("Cube", holder.transform);
        go.AddComponent<MeshFilter>().sharedMesh = Placeholders.UnitCube("Cube");
        go.AddComponent<MeshRenderer>().sharedMaterial = Placeholders.Material("Cube");
        // The cube gets a trigger box of 0.8 per side inside the unit mesh; enemies use the same
        // box.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.8f, 0.8f, 0.8f);

        cubeAnimator = go.AddComponent<Animator>();
        // Layer 0 has three states. idle has no duration; discharged plays 1 s and fires
        // DischargeAnimFinish at its end; resurrect plays 0.5 s and goes on to idle.
        cubeAnimator.AddState("idle");
        cubeAnimator.AddState("discharged", 0, 1f).Event("DischargeAnimFinish", 1f);
        cubeAnimator.AddState("resurrect", 0, 0.5f, "idle");

        cube = go.AddComponent<Cube>();

        // With animatedControl, the cube rolls cell by cell through Animator states. Otherwise
        // CubeControlSmooth moves it along curves. Either way the control is stored as
        // cubeControl, which Settle, CubeLine, Status and Map read.
        if (animatedControl)
        {
            AddRollStates(cubeAnimator);
            CubeControlWithAnimation control = go.AddComponent<CubeControlWithAnimation>();
            control.animator = cubeAnimator;
            cubeControl = control;
        }
        else
        {
            CubeControlSmooth control = go.AddComponent<CubeControlSmooth>();
            // The scene's curves: along one cell, a small hop, a quarter turn.
            control.XZMove = AnimationCurve.Linear(0, 0, 1, 1);
            // The height rises to 0.2 halfway through a move and is back at 0 at the end.
            control.YMove = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.2f), new Keyframe(1, 0));
            // The rotation goes from 0 to 90 degrees over one move.
            control.Rotaion = AnimationCurve.Linear(0, 0, 1, 90);
            cubeControl = control;
        }

        GameObject cubeLight = NewObject("CubeLight", go.transform);
        cube.cubeLight = cubeLight.AddComponent<Light>();
        cube.cubeLight.intensity = 4;

        GameObject chandelier = NewObject("Chandelier", go.transform);
        // The chandelier light hangs 2 units above the cube; Status compares its intensity with
        // the lantern's bright level.
        chandelier.transform.localPosition = new Vector3(0, 2, 0);
        cube.chandelierLight = chandelier.AddComponent<Light>();
        lantern = chandelier.AddComponent<Lantern>();

        GameObject crumbsObject = NewObject("Crumbs", go.transform);
        cube.crumbs = crumbsObject.AddComponent<ParticleSystem>();
        crumbs = crumbsObject.AddComponent<Crumbs>();
        // Crumbs drives the same particle system that the cube holds.
        crumbs.particleSystem = cube.crumbs;

        GameObject lamp = NewObject("LampIndicator", go.transform);
        cube.lampIndicator = lamp.AddComponent<SpriteRenderer>();
        cube.lampIndicator.sprite = Placeholders.Sprite("Lamp");

        GameObject energy = NewObject("EnergyText", go.transform);
        // The energy text sits at 0.51, just above the unit cube's top face at 0.5.
        energy.transform.localPosition = new Vector3(0, 0.51f, 0);
        cube.textEnergy = energy.AddComponent<TextMesh>();
        energy.AddComponent<MeshRenderer>();

        cube.meshFilter = go.GetComponent<MeshFilter>();
    }

    // The roll clips: a state per direction that moves the object one cell and calls AnimFinished.
    static void AddRollStates(Animator animator)
    {
        for (int i = 0; i < RollStates.Length; i++)
        {
            // Each roll lasts 0.5 s, moves the object by RollMoves[i], fires AnimFinished at its
            // end and returns to idle. The animated cube and the enemies both use these states.
            animator.AddState(RollStates[i], 0, 0.5f, "idle").Move(RollMoves[i]).Event("AnimFinished", 0.5f);
        }
    }

    // ---- The maze generator and its prefabs ----

    void BuildMazeGenerator()
    {
        GameObject mazeObject = NewObject("Maze", prefabs);
        mazePrefab = mazeObject.AddComponent<Maze>();
        // MazeMeshOptimizer requires, and so adds, the maze's MeshFilter and MeshRenderer.
        mazeObject.AddComponent<MazeMeshOptimizer>();
        // The maze's own renderer uses the same wall material the walls do.
        mazeObject.GetComponent<MeshRenderer>().sharedMaterial = wallMaterial;

        // One prefab per CellType, in the order of the enum.
        mazePrefab.cellPrefabs = new MazeCell[] {
            CellPrefab("Empty", null),
            CellPrefab("Wall", WallItem),
            CellPrefab("Battery", parent => ItemWithRecharge<Battery>("Battery", parent)),
            CellPrefab("Door", parent => DoorItem<Door>("Door", parent)),
            CellPrefab("Exit", parent => NewObject("Exit", parent).AddComponent<Exit>()),
            CellPrefab("DoorWithExit", parent => DoorItem<DoorWithExit>("DoorWithExit", parent)),
            CellPrefab("Illuminator", parent => ItemWithRecharge<Illuminator>("Illuminator", parent)),
            CellPrefab("GreatDoorWithExit", parent => DoorItem<DoorWithExit>("GreatDoorWithExit", parent)),
            CellPrefab("CrumbsIncreaser", parent => ItemWithRecharge<CrumbsIncreaser>("CrumbsIncreaser", parent)),
            CellPrefab("Booster", parent => ItemWithRecharge<Booster>("Booster", parent)),
            CellPrefab("Enemy", EnemyItem)
        };

        // A 10 by 10 size is the starting value; "editor generate W H" overwrites it.
        mazeGenerator = NewObject("MazeGenerator").AddComponent<MazeGenerator>();
        mazeGenerator.gameManager = gameManager;
        mazeGenerator.colorManager = colorManager;
        mazeGenerator.mazePrefab = mazePrefab;
        mazeGenerator.size = new IntVector2(10, 10);
        // The game manager and generator reference each other, and the game manager also gets the
        // cube.
        gameManager.mazeGenerator = mazeGenerator;
        gameManager.cube = cube;
    }

    /// <summary>
    /// Builds a cell's item under the given cell root.
    /// </summary>
    delegate Component ItemBuilder(Transform parent);

    // A MazeCell root; the item, if any, is its first child.
    MazeCell CellPrefab(string name, ItemBuilder item)
    {
        GameObject go = NewObject("Cell " + name, prefabs);
        MazeCell cell = go.AddComponent<MazeCell>();
        if (item != null)
        {
            // The item is built under the cell root right away, so it is part of the prefab and is
            // cloned along with it.
            item(go.transform);
        }
        return cell;
    }

    // Walls share the maze's material, so the maze's CombineMesh joins them.
    Component WallItem(Transform parent)
    {
        GameObject go = NewObject("Wall", parent);
        // The wall is raised by half a unit so the unit cube stands on the floor from y 0 to 1.
        go.transform.localPosition = new Vector3(0, 0.5f, 0);
        go.AddComponent<MeshFilter>().sharedMesh = Placeholders.UnitCube("Wall");
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = wallMaterial;
        return renderer;
    }

    T DoorItem<T>(string name, Transform parent) where T : Door
    {
        GameObject go = NewObject(name, parent);
        go.AddComponent<MeshFilter>().sharedMesh = Placeholders.Empty(name);
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = Placeholders.Material(name);

        Animator animator = go.AddComponent<Animator>();
        // door_idle has no duration. openDoor and closeDoor each play 0.5 s and fire
        // WhenDoorOpened or WhenDoorClosed at their end.
        animator.AddState("door_idle");
        animator.AddState("openDoor", 0, 0.5f).Event("WhenDoorOpened", 0.5f);
        animator.AddState("closeDoor", 0, 0.5f).Event("WhenDoorClosed", 0.5f);

        // GreatDoorWithExit is built as a DoorWithExit as well and differs only in its object
        // name.
        T door = go.AddComponent<T>();
        door.meshRenderer = renderer;
        door.meshFilter = go.GetComponent<MeshFilter>();
        door.light = NewObject("Light", go.transform).AddComponent<Light>();
        return door;
    }

    // Battery, booster, lantern and crumbs increaser: a model, a light and the pick-up animation.
    T ItemWithRecharge<T>(string name, Transform parent) where T : MonoBehaviour
    {
        GameObject go = NewObject(name, parent);
        // The script sits on the item root, with the model, the light and the recharge animation
        // as its children.
        T item = go.AddComponent<T>();

        GameObject model = NewObject("Model", go.transform);
        model.AddComponent<MeshFilter>().sharedMesh = Placeholders.Empty(name);
        MeshRenderer renderer = model.AddComponent<MeshRenderer>();
        // This model's MeshRenderer is the only one under the item, so Map's ItemLeft finds it
        // when it checks for a picked-up item.
        renderer.sharedMaterial = Placeholders.Material(name);

        Light light = NewObject("Light", go.transform).AddComponent<Light>();

        GameObject recharge = NewObject("Recharge", go.transform);
        Animator animator = recharge.AddComponent<Animator>();
        animator.AddState("recharge_idle");
        // recharge plays 1 s and falls back to recharge_idle.
        animator.AddState("recharge", 0, 1f, "recharge_idle");
        SpriteRenderer sprite = recharge.AddComponent<SpriteRenderer>();
        sprite.sprite = Placeholders.Sprite(name);

        // Each item type has its own fields, so the wiring branches on the concrete type. Only the
        // crumbs increaser also gets the model's MeshFilter.
        if (item is Battery battery)
        {
            battery.meshRenderer = renderer;
            battery.light = light;
            battery.rechargeAnim = animator;
            battery.rechargeSprite = sprite;
        }
        else if (item is Booster booster)
        {
            booster.meshRenderer = renderer;
            booster.light = light;
            booster.rechargeAnim = animator;
            booster.sprite = sprite;
        }
        else if (item is Illuminator illuminator)
        {
            illuminator.meshRenderer = renderer;
            illuminator.light = light;
            illuminator.rechargeAnim = animator;
            illuminator.sprite = sprite;
        }
        else if (item is CrumbsIncreaser increaser)
        {
            increaser.meshRenderer = renderer;
            increaser.light = light;
            increaser.rechargeAnim = animator;
            increaser.sprite = sprite;
            increaser.meshFilter = model.GetComponent<MeshFilter>();
        }
        return item;
    }

    Component EnemyItem(Transform parent)
    {
        GameObject go = NewObject("Enemy", parent);
        // EnemyCell sits on the cell's child, and the moving EnemyAI one level below it. Map
        // locates enemies by EnemyAI's world position.
        EnemyCell enemyCell = go.AddComponent<EnemyCell>();

        GameObject ai = NewObject("EnemyAI", go.transform);
        // The enemy body is raised half a unit, like a wall, so it stands on the floor.
        ai.transform.localPosition = new Vector3(0, 0.5f, 0);
        ai.AddComponent<MeshFilter>().sharedMesh = Placeholders.UnitCube("Enemy");
        enemyCell.mesh = ai.AddComponent<MeshRenderer>();
        enemyCell.mesh.sharedMaterial = Placeholders.Material("Enemy");
        enemyCell.light = NewObject("Light", ai.transform).AddComponent<Light>();

        // The enemy gets an idle state and the same four roll states as the animated cube.
        Animator animator = ai.AddComponent<Animator>();
        animator.AddState("idle");
        AddRollStates(animator);
        BoxCollider box = ai.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.8f, 0.8f, 0.8f);

        enemyCell.enemyAI = ai.AddComponent<EnemyAI>();
        enemyCell.enemyAI.animator = animator;
        return enemyCell;
    }

    // ---- Camera ----

    void BuildCamera()
    {
        GameObject go = NewObject("Main Camera");
        // The start position is the same as the offset handed to the controller.
        go.transform.position = new Vector3(0, 8, -4);
        cameraController = go.AddComponent<CameraController>();
        cameraController.target = cube.transform;
        cameraController.offset = new Vector3(0, 8, -4);
        // CubeActionsControl lives on the camera object and is given the camera controller.
        cubeActions = go.AddComponent<CubeActionsControl>();
        cubeActions.Camera = cameraController;
    }

    // ---- Canvas ----

    void BuildCanvas()
    {
        GameObject canvas = UIObject("Canvas", null);
        // Every layer's states are added before UIManager, so the canvas has its states before any
        // script uses them.
        canvasAnimator = canvas.AddComponent<Animator>();
        AddCanvasStates(canvasAnimator);
        ui = canvas.AddComponent<UIManager>();
        ui.animator = canvasAnimator;
        Transform root = canvas.transform;

        ui.background = UIObject("Background", root);
        ui.background.AddComponent<Image>();

        // Narrator
        ui.narrator = UIObject("Narrator", root);
        narratorText = ui.narrator.AddComponent<Text>();
        ui.narrator.AddComponent<RecolorText>();

        // Main menu
        ui.menu = UIObject("Menu", root);
        Transform menu = ui.menu.transform;
        // The title has no localization key; its text is set directly.
        Label("Title", menu, null, true).text = "Maze";
        AddButton("start", "Play", menu, "Play", ui.OnStartButtonClick);
        // The levels, settings and store buttons get their listeners after creation, because each
        // handler needs that button's own Image or RecolorSprite.
        Button levels = AddButton("levels", "Levels", menu, "Levels", null);
        Image levelsImage = levels.GetComponent<Image>();
        RecolorSprite levelsRecolor = HighlightWhenOpen(levels);
        levels.onClick.AddListener(() => ui.OnLevelsGridButtonClick(levelsImage));
        Button settings = AddButton("settings", "Settings", menu, "Settings", null);
        RecolorSprite settingsRecolor = HighlightWhenOpen(settings);
        settings.onClick.AddListener(() => ui.OnButtonClickSettings(settingsRecolor));
        Button storeButton = AddButton("store", "Store", menu, "Store", null);
        RecolorSprite storeRecolor = HighlightWhenOpen(storeButton);
        storeButton.onClick.AddListener(() => ui.OnClickButtonStore(storeRecolor));
        AddButton("rate", "Rate", menu, "Rate", ui.OnRateButtonClick);
        AddButton("exit", "Exit", menu, "Exit", ui.OnExitButtonClick);
        // UIManager's levelsGridImage gets the same Image that the levels listener passes.
        SetPrivateField(ui, "levelsGridImage", levelsImage);

        // Settings panel
        Transform preferences = UIObject("Preferences", root).transform;
        Button mute = AddButton("mute", "Mute", preferences, "Sound", ui.OnClickMute);
        // Press reports the name of this Image's sprite after mute or control, which is how the
        // icon switch shows.
        ui.MuteBtn.Image = mute.GetComponent<Image>();
        ui.MuteBtn.soundOn = Placeholders.Sprite("SoundOn");
        ui.MuteBtn.SoundOff = Placeholders.Sprite("SoundOff");
        Button control = AddButton("control", "ControlType", preferences, "Control", ui.OnButtonClickControlType);
        ui.controlTypeButton.Image = control.GetComponent<Image>();
        ui.controlTypeButton.swipe = Placeholders.Sprite("Swipe");
        ui.controlTypeButton.swipePressed = Placeholders.Sprite("SwipePressed");
        ui.controlTypeButton.dpad = Placeholders.Sprite("Dpad");
        ui.controlTypeButton.dpadPressed = Placeholders.Sprite("DpadPressed");

        // In play
        AddButton("menu", "BackButton", root, null, ui.OnButtonClickBack);
        AddButton("lantern", "LanternButton", root, null, ui.OnButtonClickUseLantern);
        UIObject("Dpad", root).AddComponent<Image>();
        UIObject("GetLantern", root).AddComponent<Image>();

        GameObject tutorial = UIObject("SwipeTutorial", root);
        tutorial.AddComponent<Image>();
        ui.tutorialAnimator = tutorial.AddComponent<Animator>();
        ui.tutorialAnimator.AddState("tutorial_idle");
        // swipe_tutorial plays 3 s and returns to tutorial_idle; OnStateEntered reports each
        // entry.
        ui.tutorialAnimator.AddState("swipe_tutorial", 0, 3f, "tutorial_idle");

        BuildWinDialog(root);
        BuildLoseDialog(root);
        BuildCommercialDialog(root);
        BuildLevelsGrid(root);
        BuildStore(root);

        GameObject gameEnd = UIObject("GameEndDialog", root);
        Label("Title", gameEnd.transform, "GameEnd", true);
        // This is the "endgame" command, which ScreenOf allows while the game-end panel is in.
        AddButton("endgame", "EndGameButton", gameEnd.transform, "Next", ui.OnClickEndGameButton);
    }

    void AddCanvasStates(Animator a)
    {
        // These durations and events are what the ScreenOf gates rely on. For example,
        // game_loose_in fires OnShowGameOverBtns at 1 s, which matches the 1 s wait for the
        // restart, ads and battery commands.
        a.AddState("start", ScreensLayer);
        a.AddState("main_menu_in", ScreensLayer, 1f).Event("OnMainMenuInStarted", 0f).Event("OnMainMenuInFinished", 1f);
        // main_menu_out goes on to idle after 1 s. main_menu_down returns to main_menu_in after
        // 0.5 s, while main_menu_up stays.
        a.AddState("main_menu_out", ScreensLayer, 1f, "idle").Event("OnMainMenuOutStarted", 0f).Event("OnMainMenuOutFinished", 1f);
        a.AddState("idle", ScreensLayer);
        a.AddState("main_menu_up", ScreensLayer, 0.5f);
        a.AddState("main_menu_down", ScreensLayer, 0.5f, "main_menu_in");
        a.AddState("game_win_in", ScreensLayer, 1f);
        a.AddState("game_win_out", ScreensLayer, 0.5f, "idle");
        a.AddState("game_loose_in", ScreensLayer, 1.5f).Event("OnShowGameOverBtns", 1f);
        a.AddState("game_loose_out", ScreensLayer, 0.5f, "idle").Event("OnGameLoseMenuFinished", 0.5f);

        // FirstState treats game_end_out as this layer's entry state. Entering it plays 0.5 s and
        // fires OnEndGameDialogOutFinish.
        a.AddState("game_end_out", GameEndLayer, 0.5f).Event("OnEndGameDialogOutFinish", 0.5f);
        a.AddState("game_end_in", GameEndLayer, 1f);

        a.AddState("narrator_idle", NarratorLayer);
        // narrator_say plays 2.5 s, fires NarratorSayAnimEnd and drops back to narrator_idle.
        a.AddState("narrator_say", NarratorLayer, 2.5f, "narrator_idle").Event("NarratorSayAnimEnd", 2.5f);

        // Each panel is a pair of _out and _in states. FirstState lists the _out state as the
        // entry for each of these layers.
        PanelStates(a, BackgroundLayer, "background");
        PanelStates(a, BackButtonLayer, "backbutton");
        PanelStates(a, PreferencesLayer, "preferences");
        PanelStates(a, DpadLayer, "dpad");
        PanelStates(a, LanternButtonLayer, "lantern_button");
        PanelStates(a, GetLanternLayer, "get_lantern");

        a.AddState("loose_dialog_back", LooseDialogLayer);
        a.AddState("loose_dialog_aside", LooseDialogLayer);
    }

    static void PanelStates(Animator a, int layer, string name)
    {
        // Neither state has a duration, so a panel stays out or in until the next state is
        // entered.
        a.AddState(name + "_out", layer);
        a.AddState(name + "_in", layer);
    }

    void BuildWinDialog(Transform root)
    {
        GameObject win = UIObject("WinDialog", root);
        Text title = Label("Title", win.transform, null, true);
        winTitle = title.gameObject.AddComponent<LocalizedTextRandom>();
        ui.winTitle = winTitle;
        // The win title draws from these three keys.
        winTitle.localizedKey = new string[] { "Win1", "Win2", "Win3" };
        AddButton("next", "NextButton", win.transform, "Next", ui.OnNextLevelButtonClick);
    }

    void BuildLoseDialog(Transform root)
    {
        GameObject dialog = UIObject("LooseDialog", root);
        // The cast relies on UIObject having added a RectTransform.
        ui.LooseDialog = (RectTransform)dialog.transform;
        looseDialog = dialog.AddComponent<LooseDialog>();
        Transform t = dialog.transform;

        Label("Title", t, "Discharged", true);
        ui.RechargeTitle = Label("RechargeTitle", t, "Recharge", true).gameObject;
        ui.AdsButton = (RectTransform)AddButton("ads", "AdsButton", t, "WatchAd", ui.OnAdsButtonClick).transform;
        // The batteries button's Text child shows the energy count (LooseDialog writes it).
        ui.BatteriesButton = (RectTransform)AddButton("battery", "BatteriesButton", t, null, ui.OnButtonClickUseBattery).transform;
        // The count label has no key and no recolour. Its text is what ScreenDetail prints after
        // "battery".
        Label("Count", ui.BatteriesButton, null, false);
        // ScreenOf has no case for "losestore", so Run answers that word as an unknown command.
        // The button is still stored in buttons.
        Button storeButton = AddButton("losestore", "StoreButton", t, "Store", null);
        RecolorSprite storeRecolor = storeButton.gameObject.AddComponent<RecolorSprite>();
        storeButton.onClick.AddListener(() => ui.OnClickButtonStoreInLoose(storeRecolor));
        ui.StoreButton = (RectTransform)storeButton.transform;
        AddButton("restart", "RestartButton", t, "Restart", ui.OnRestartButtonClick);
    }

    void BuildCommercialDialog(Transform root)
    {
        GameObject dialog = UIObject("CommertialBrakeDialog", root);
        Label("Title", dialog.transform, "CommercialBreak", true);
        // The dialog starts inactive, matching commercialUp's initial false, so Step reports only
        // real changes.
        commercialDialog = dialog.AddComponent<CommertialBrakeDialog>();
        ui.CommertialDialog = commercialDialog;
        // Down until an interstitial comes: the dialog shows itself.
        dialog.SetActive(false);
    }

    void BuildLevelsGrid(Transform root)
    {
        GameObject go = UIObject("LevelsGrid", root);
        levelsGrid = go.AddComponent<LevelsGrid>();
        ui.levelsGrid = levelsGrid;
        // Left active: LevelsGrid creates its buttons under it at the first ShowGrid and toggles it.
        levelsGrid.grid = UIObject("Grid", go.transform).transform;

        // The level button prefab sits under the inactive holder. LevelsGrid's clones end up under
        // grid, where PressLevel finds them in order.
        GameObject prefab = UIObject("LevelButton", prefabs);
        prefab.AddComponent<Image>();
        Button button = prefab.AddComponent<Button>();
        prefab.AddComponent<UIButtonClick>();
        Label("Number", prefab.transform, null, true);
        levelsGrid.buttonPrefab = button;
    }

    void BuildStore(Transform root)
    {
        GameObject go = UIObject("Store", root);
        store = go.AddComponent<StoreUI>();
        ui.storeUI = store;
        purchaseManager.storeUI = store;
        Transform t = go.transform;

        // Layer 0 updates the counter, firing UpdateBatteriesCounterEvent 0.25 s into its 0.5 s.
        // Layer 1 plays the 2 s thanks message that OnStateEntered reports.
        Animator animator = go.AddComponent<Animator>();
        animator.AddState("store_idle");
        animator.AddState("update_counter", 0, 0.5f, "store_idle").Event("UpdateBatteriesCounterEvent", 0.25f);
        animator.AddState("thanks_idle", 1);
        animator.AddState("say_thanks", 1, 2f, "thanks_idle");

        Label("BatteriesTitle", t, "Batteries", true);
        store.counter = Label("Counter", t, null, true);
        store.thanksText = Label("Thanks", t, null, true);

        // This order sets the shared index of purchaseButtons and purchasePrices that StoreLine
        // walks. Each id also becomes the command "buy " plus id and the button's purchaseID.
        string[] ids = { "noads", "energy10", "energy30", "infinity" };
        store.purchaseButtons = new Button[ids.Length];
        store.purchasePrices = new Text[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            string id = ids[i];
            // id is a fresh local on each pass, so each listener keeps its own id.
            Button button = AddButton("buy " + id, "Purchase " + id, t, null, () => store.OnClickButtonPurchase(id));
            button.gameObject.AddComponent<PurchaseButton>().purchaseID = id;
            Animator buttonAnimator = button.gameObject.AddComponent<Animator>();
            buttonAnimator.AddState("button_out");
            buttonAnimator.AddState("button_in");

            // The price Text, and under it the currency Text (StoreUI writes both).
            Text price = Label("Price", button.transform, null, true);
            GameObject divider = UIObject("Divider", button.transform);
            // purchasePrices holds the currency Text, a child of the price Text. StoreLine prints
            // the parent's text first and then this one.
            store.purchasePrices[i] = Label("Currency", price.transform, null, true);
            store.purchaseButtons[i] = button;

            if (id == "noads")
            {
                // Only the noads button gets a layout, with its own label, the divider and the
                // price.
                PurchaseButtonLayout layout = button.gameObject.AddComponent<PurchaseButtonLayout>();
                layout.noads = (RectTransform)Label("NoAdsLabel", button.transform, null, false).transform;
                layout.div = (RectTransform)divider.transform;
                layout.price = (RectTransform)price.transform;
            }
        }

        AddButton("restore", "RestoreButton", t, "Restore", store.OnClickButtonRestorePurchase);
    }

    // ---- Helpers ----

    static GameObject NewObject(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the new object's own local values, so it starts at the parent's
            // origin and a later localPosition is relative to the parent.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static GameObject UIObject(string name, Transform parent)
    {
        GameObject go = NewObject(name, parent);
        // Every UI object gets a RectTransform and a CanvasRenderer; the casts to RectTransform
        // elsewhere rely on it.
        go.AddComponent<RectTransform>();
        go.AddComponent<CanvasRenderer>();
        return go;
    }

    // A Text, localized by key when one is given, and recoloured when asked.
    static Text Label(string name, Transform parent, string key, bool recolor)
    {
        GameObject go = UIObject(name, parent);
        Text text = go.AddComponent<Text>();
        if (key != null)
        {
            // The key goes on a LocalizedText next to the Text.
            go.AddComponent<LocalizedText>().localizedKey = key;
        }
        if (recolor)
        {
            go.AddComponent<RecolorText>();
        }
        return text;
    }

    // A button as the scene's: image, Button with its onClick, press animation, a localized label.
    Button AddButton(string command, string name, Transform parent, string labelKey, UnityAction onClick)
    {
        GameObject go = UIObject(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        go.AddComponent<UIButtonClick>();
        if (labelKey != null)
        {
            // The label is a recoloured child Text localized by labelKey.
            Label("Label", go.transform, labelKey, true);
        }
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        // A second button registered under the same word would replace the first here.
        buttons[command] = button;
        return button;
    }

    // The menu buttons that stay highlighted in the current colour while their panel is open.
    static RecolorSprite HighlightWhenOpen(Button button)
    {
        RecolorSprite recolor = button.gameObject.AddComponent<RecolorSprite>();
        // The button is marked selectable with white as its stock colour.
        recolor.selectable = true;
        recolor.stockColor = Color.white;
        return recolor;
    }

    // An inspector-only [SerializeField] of a script, set as the scene file would.
    static void SetPrivateField(object target, string field, object value)
    {
        // When the field does not exist, GetField returns null and SetValue throws
        // NullReferenceException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(target, value);
    }
}

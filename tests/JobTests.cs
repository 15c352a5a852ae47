/*
 * Plays each job of the game end to end through GameScene commands, then checks the lines those
 * commands log, the Status and Map summaries and the saved PlayerPrefs. Each test begins with
 * Play.Scene, which resets the host, may seed a saved level and colour, and waits two seconds, so
 * the test starts after the launch has settled. Run and Do return the lines logged while their
 * commands ran ("sound:", "narrator:", "ui:" and so on). Keys, Die and Hold from Play drive the
 * cube, and a test that needs a second launch writes the prefs out and calls Play.Relaunch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per job of JOBS.md, played through the example's scene and commands.</summary>
public class JobTests
{
    [Fact]
    public void J01_LaunchOpensTheMenuWithMusic_AndASecondRunGoesOnFromTheSave()
    {
        GameScene s = Play.Scene("a");
        Assert.Equal("main_menu_in", s.ScreenState);
        Assert.True(s.soundManager.musicSource.isPlaying && s.soundManager.musicSource.volume > 0.1f);
        Assert.False(s.cube.gameObject.activeInHierarchy);
        // Four right keys take the cube through level 1 of set "a". Two of them reach that level's
        // battery, which turns the cube Yellow (ColorTests shows this), so the save carries Yellow
        // as well as level 2.
        s.Do("start", "wait 1");
        s.Keys("RRRR");
        // Relaunch builds a new scene from the prefs file alone, so the level and colour seen next
        // come only from what the win saved.
        s = Play.Relaunch("a");
        Assert.Contains("level 2 of 25", s.Status());
        Assert.Contains("colour Yellow (UI Yellow)", s.Status());
    }

    [Fact]
    public void J02_StartLoadsTheLevelAroundTheCube_ClosesTheDoor_AndIntroducesTheGame()
    {
        GameScene s = Play.Scene("long");
        // The same settings and control presses as J03 choose the swipe control, whose tutorial
        // line is looked for in the output of a 30-second idle wait.
        string o = s.Do("settings", "control", "start", "wait 1");
        Assert.Contains("sound: DoorClose", o);
        Assert.Contains("narrator: Hello, little cube!", o);
        // A fresh start puts the cube at (0, 1) with a full charge of 100.
        Assert.StartsWith("level 1 of 25, cube (0, 1), charge 100", s.Status());
        Assert.Contains("game running", s.Status());
        Assert.Contains("ui: swipe_tutorial", s.Run("wait 30"));
    }

    [Fact]
    public void J03_ASwipeRollsAndGlidesToTheWall_ATapStopsAGlide()
    {
        GameScene s = Play.Scene("long");
        s.Do("settings", "control", "start", "wait 1");
        // The swipe glides east until a wall stops it: ten cells from (0, 1) to (10, 1) cost one
        // charge each, 100 down to 90.
        string o = s.Run("swipe east");
        Assert.Contains("sound: Step", o);
        Assert.EndsWith("cube: (10, 1) charge 90\n", o);
        // A tap during the westward glide cuts it short after two cells, (10, 1) to (8, 1), so the
        // charge goes from 90 to 88.
        s.Do("swipe west 0.4", "tap", "wait 2");
        Assert.StartsWith("level 1 of 25, cube (8, 1), charge 88", s.Status());
        // North of (8, 1) is blocked, so the cube stays put and its charge is unchanged at 88.
        Assert.EndsWith("cube: (8, 1) charge 88\n", s.Run("swipe north"));
        s.Run("swipe west 0.3");
        // A finger put down during the glide where the swipe lifted, and held still.
        s.Hold(new Vector2(390, 1110), 0.3f);
        // A finger held still must not count as a tap, so the glide is not stopped and ends at (1,
        // 1).
        s.Run("wait 3");
        Assert.StartsWith("level 1 of 25, cube (1, 1)", s.Status());
    }

    [Fact]
    public void J04_TheDpadIsChosenInSettings_AndItsKeysRollCellByCell()
    {
        GameScene s = Play.Scene("long");
        // The first control press shows the Swipe icon, and the second shows Dpad and stores 1
        // under PREFERENCE_CONTROL.
        Assert.EndsWith("icon: Swipe\n", s.Do("settings", "control"));
        Assert.Equal("icon: Dpad\n", s.Run("control"));
        Assert.Equal(1, PlayerPrefs.GetInt(PrefsTags.PREFERENCE_CONTROL));
        Assert.Contains("ui: dpad_in", s.Do("start", "wait 1"));
        // A d-pad key rolls exactly one cell for one charge: (0, 1) to (1, 1), 100 to 99.
        Assert.EndsWith("cube: (1, 1) charge 99\n", s.Run("key right"));
    }

    [Fact]
    public void J05_ABatteryRechargesAndRecolours_WithAHintFromLevel2()
    {
        // Play.Scene saves level 1 as done and Yellow as the colour, so start opens level 2 with a
        // yellow cube.
        GameScene s = Play.Scene("a", 2, CellColorEnum.Yellow);
        s.Do("start", "wait 8");
        string o = s.Keys("RRR") + s.Run("wait 3");
        Assert.Contains("sound: Recolor", o);
        Assert.Contains("narrator: A battery! You are recharged and recoloured.", o);
        // Level 2 of set "a" has a teal battery at (3, 1) (MazeTests checks it); taking it refills
        // the charge to 100 and makes the cube Teal.
        Assert.Contains("cube (3, 1), charge 100", s.Status());
        Assert.Contains("colour Teal (UI Teal)", s.Status());
    }

    [Fact]
    public void J06_ADoorOfTheCubesColourOpensAndLetsItThrough_AnotherStaysShut()
    {
        GameScene s = Play.Scene("a", 2, CellColorEnum.Yellow);
        s.Do("start", "wait 8");
        // Two rights reach (2, 1), and the up key meets the red door at (2, 2), which stays shut
        // for a yellow cube, so the cube does not move.
        string o = s.Keys("RRU");
        Assert.Contains("narrator: This door has another colour.", o);
        Assert.Contains("cube (2, 1)", s.Status());
        // The rights from (2, 1) take the teal battery at (3, 1) and stop at (4, 1) beside the
        // door at (5, 1). That door opens during the wait because the cube now has its colour.
        o = s.Do("wait 3") + s.Keys("RR") + s.Run("wait 3");
        Assert.Contains("sound: DoorOpen", o);
        Assert.Contains("narrator: This door has your colour, so it opens.", o);
        s.Keys("R");
        Assert.Contains("cube (5, 1)", s.Status());
    }

    [Fact]
    public void J07_TheExitSolvesTheMaze_SavesIt_AndNextStartsTheNextLevelWithAFlight()
    {
        // Level 3 is saved as reached, so start opens level 3 of set "a", where three rights reach
        // the exit.
        GameScene s = Play.Scene("a", 3);
        Assert.Contains("narrator: Level 3", s.Do("start", "wait 1"));
        string o = s.Keys("RRR") + s.Run("wait 1");
        Assert.Contains("sound: Win", o);
        Assert.Matches("ui: game_win_in \"(Well done!|Great!|You made it!)\"", o);
        Assert.Contains("cube (4, 1)", s.Status());
        // The win saves level 4 together with the cube's colour, Teal.
        Assert.Contains("saved level 4 Teal", s.Status());
        Assert.Equal(2f, PlayerPrefs.GetFloat(PrefsTags.CRUMBS_LENTH));
        Assert.Contains("narrator: Level 4", s.Run("next"));
        Assert.Contains("level 4 of 25, cube (0, 1)", s.Status());
        // Next starts level 4 with the camera in FlightToExit. After the tap and 1.5 s the camera
        // is back to FollowTheCube with the game running.
        Assert.Contains("camera FlightToExit", s.Status());
        s.Do("tap", "wait 1.5");
        Assert.Contains("game running, camera FollowTheCube", s.Status());
    }

    [Fact]
    public void J08_AfterTheLastLevelTheGameEndShows_AndPlayGoesOnFromLevel1()
    {
        // Level 24 is saved as done, so start opens level 25 of set "end", the last one.
        GameScene s = Play.Scene("end", 25);
        s.Do("start", "tap", "wait 2");
        string o = s.Keys("RRR") + s.Run("wait 1");
        Assert.Contains("ui: game_end_in", o);
        // While the game end screen shows, next cannot be pressed, and Run reports that instead.
        Assert.Equal("can't press next now\n", s.Run("next"));
        // Once endgame closes that screen, next wraps round to level 1 and GAME_PASSED is saved as
        // 1.
        s.Do("endgame", "next", "wait 1");
        Assert.StartsWith("level 1 of 25, cube (0, 1)", s.Status());
        Assert.Equal(1, PlayerPrefs.GetInt(PrefsTags.GAME_PASSED));
    }

    [Fact]
    public void J09_AtCharge0TheCubeGoesDark_TheLoseDialogShows_AndTheNarratorSpeaksNextStart()
    {
        GameScene s = Play.Scene("long");
        s.Do("start", "wait 16");
        // A fresh install has energy 2 (J20 shows it), so the lose dialog offers a battery button
        // labelled with that count next to restart.
        Assert.Contains("ui: game_loose_in (buttons: battery 2, restart)", s.Die());
        Assert.Contains("charge 0 (discharged)", s.Status());
        // A discharged cube stops drawing its mesh.
        Assert.False(s.cube.GetComponent<MeshRenderer>().enabled);
        // The out-of-charge line is not spoken at death but on the next start, after restart, menu
        // and the return to the level.
        Assert.Contains("narrator: You ran out of charge.", s.Do("restart", "menu", "wait 3", "start", "wait 1"));
    }

    [Fact]
    public void J10_ABatteryRevivesTheCube()
    {
        GameScene s = Play.Scene("long");
        s.Do("start", "wait 1");
        s.Die();
        // A battery revives the cube where it stands with a full charge, and energy drops from 2
        // to 1.
        Assert.Contains("sound: Resurrect", s.Run("battery"));
        Assert.Contains("charge 100", s.Status());
        Assert.Contains("game running", s.Status());
        Assert.Contains("energy 1,", s.Status());
    }

    [Fact]
    public void J11_TheRewardedVideoRevivesTheCube_AndANewOneIsRequested()
    {
        // The two revives use up both energy points, so the third death offers the rewarded ad
        // instead of a battery.
        GameScene s = Play.Scene("long");
        s.Do("start", "wait 1");
        s.Die();
        s.Run("battery");
        s.Die();
        s.Run("battery");
        Assert.Contains("(buttons: ads, restart)", s.Die());
        Assert.Contains("ad: rewarded video shown", s.Do("ads", "wait 1"));
        Assert.Contains("charge 100", s.Status());
        Assert.Contains("game running", s.Status());
        // willShowRewardedAd is true again after the video was shown.
        Assert.True(s.adManager.willShowRewardedAd);
    }

    [Fact]
    public void J12_RestartReloadsTheLevelWithItsStartColourAndFullCharge()
    {
        GameScene s = Play.Scene("a", 2, CellColorEnum.Yellow);
        s.Do("start", "wait 1");
        s.Keys("RRR");
        // Keys RRR leave the cube on the battery cell (3, 1) with the colour Teal, and Die then
        // rolls left and right from there until the charge runs out.
        s.Die("LR");
        s.Do("restart", "wait 1");
        // Restart brings back level 2's start colour, Yellow, not the Teal picked up, and the Map
        // row shows the battery B back at x = 3.
        Assert.StartsWith("level 2 of 25, cube (0, 1), charge 100", s.Status());
        Assert.Contains("colour Yellow (UI Yellow), game running", s.Status());
        Assert.Contains("@..B.DE", s.Map());
    }

    [Fact]
    public void J13_ABoosterBoostsFor10s_ASecondOneWhileBoostedIsLeftLying()
    {
        GameScene s = Play.Scene("items");
        s.Do("start", "wait 1");
        // The first right takes a booster. The second lands on another booster while boosted,
        // which is left lying and still shows as S after the cube passes.
        string o = s.Keys("RR") + s.Run("wait 3");
        Assert.Contains("narrator: You are boosted already. Come back for it later.", o);
        s.Keys("R");
        Assert.Contains("boosted", s.Status());
        Assert.Contains("D.S@", s.Map());
        // About ten seconds have now passed since the first key took the booster, so the boost has
        // ended.
        s.Run("wait 5");
        Assert.DoesNotContain("boosted", s.Status());
    }

    [Fact]
    public void J14_ALanternIsKept_OneAtMost_AndUsedUpWhenLit()
    {
        GameScene s = Play.Scene("items");
        PlayerPrefs.SetInt(PrefsTags.FIRST_BATTERY, 0);
        s.Do("start", "wait 1");
        // Each of the first three keys is followed by a three-second wait, giving the lines time
        // to play. The third key takes a lantern, the fourth lands on a second one that is left
        // lying (the L in the map), and the fifth moves past it.
        string o = s.Keys("RRR", 3) + s.Keys("R") + s.Run("wait 6") + s.Keys("R");
        Assert.Contains("ui: lantern_button_in", o);
        Assert.Contains("narrator: A lantern! Double tap to light up the maze.", o);
        Assert.Contains("narrator: You already carry a lantern.", o);
        Assert.Contains("narrator: Use yours first, then come back for this one.", o);
        Assert.Contains("lanterns 1", s.Status());
        Assert.Contains("D.S.L@", s.Map());
        // Pressing the lantern button lights the lantern, hides the button and uses up the one
        // carried.
        Assert.Contains("ui: lantern_button_out", s.Run("lantern"));
        Assert.Contains("lantern lit", s.Status());
        Assert.Contains("lanterns 0", s.Status());
    }

    [Fact]
    public void J15_ACrumbsIncreaserLengthensTheTrail_KeptAfterTheLevel()
    {
        GameScene s = Play.Scene("items");
        s.Do("start", "wait 16");
        // The crumbs increaser is five cells in; taking it raises the particle trail's
        // startLifetime to 3.
        Assert.Contains("narrator: More crumbs!", s.Keys("RRRRR") + s.Run("wait 3"));
        Assert.Equal(3f, s.cube.crumbs.startLifetime);
        s.Keys("RRR");
        // Three more rights finish level 1, next opens level 2, and the longer trail is kept.
        s.Do("wait 2", "next", "wait 1");
        Assert.Contains("level 2 of 25", s.Status());
        Assert.Equal(3f, s.cube.crumbs.startLifetime);
    }

    [Fact]
    public void J16_EnemiesRollAboutButNeverIntoDoors_AndATouchCosts25()
    {
        GameScene s = Play.Scene("enemy");
        s.Do("start", "wait 1");
        // The first EnemyAI found under the current maze is the one watched.
        EnemyAI enemy = s.gameManager.currentMaze.GetComponentInChildren<EnemyAI>();
        // Sampling x every quarter second for ten seconds must find the enemy at both 1 and 5 and
        // never outside that range. It starts with min 9 and max 0, so each bound has to be set by
        // an actual sample.
        int min = 9, max = 0;
        for (int i = 0; i < 40; i++)
        {
            s.Run("wait 0.25");
            min = Mathf.Min(min, enemy.coordinates.x);
            max = Mathf.Max(max, enemy.coordinates.x);
        }
        Assert.Equal((1, 5), (min, max));
        s.Keys("R");
        s.Run("wait 5");
        // The cube steps once, to charge 99, and then waits where the enemy passes. Each touch
        // costs 25, so the loss below 99 must be a non-zero multiple of 25.
        Assert.True(s.cube.charge < 99 && (99 - s.cube.charge) % 25 == 0, "charge " + s.cube.charge);
    }

    [Fact]
    public void J17_BackReturnsToTheMenuAndOpensTheGrid_ThePhoneKeyClosesPanelsAndQuits()
    {
        GameScene s = Play.Scene();
        s.Do("start", "wait 1");
        Assert.Contains("ui: main_menu_in", s.Run("menu"));
        // Menu plus two seconds leaves the levels grid open. Back then closes the grid, and
        // likewise the store.
        Assert.Contains("open: levels grid", s.Do("wait 2", "status"));
        Assert.DoesNotContain("levels grid", s.Do("back", "status"));
        s.Do("store", "back");
        Assert.DoesNotContain("store", s.Status());
        // In a level, back returns to the main menu; on the main menu, back quits and sets Quit.
        s.Do("start", "wait 1", "back");
        Assert.Equal("main_menu_in", s.ScreenState);
        Assert.Contains("quit", s.Run("back"));
        Assert.True(s.Quit);
    }

    [Fact]
    public void J18_TheGridOffersTheLevelsUpToTheSavedOne_AndPicksOneWithItsColour()
    {
        GameScene s = Play.Scene("a", 2, CellColorEnum.Yellow);
        s.Run("levels");
        // The grid has a button for each of the 25 levels, but only levels up to the saved level 2
        // can be pressed.
        Assert.Equal(25, s.levelsGrid.grid.GetComponentsInChildren<Button>().Length);
        Assert.Equal("can't press level 3 now\n", s.Run("level 3"));
        s.Run("level 1");
        // Picking level 1 sets level 1's colour, Teal, even before start is pressed.
        Assert.Contains("colour Teal (UI Teal)", s.Status());
        s.Do("start", "wait 1");
        Assert.StartsWith("level 1 of 25", s.Status());
    }

    [Fact]
    public void J19_MuteSilencesAllSoundAndBack_Saved()
    {
        GameScene s = Play.Scene();
        // Each mute press flips the icon between SoundOff and SoundOn. After the third press the
        // game is muted, MUTE is saved as 1 and play logs no sound line.
        Assert.EndsWith("icon: SoundOff\n", s.Do("settings", "mute"));
        Assert.Equal("icon: SoundOn\n", s.Run("mute"));
        s.Run("mute");
        Assert.Equal(1, PlayerPrefs.GetInt(PrefsTags.MUTE));
        Assert.DoesNotContain("sound:", s.Do("start", "wait 1") + s.Keys("RRR"));
    }

    [Fact]
    public void J20_TheStoreShowsPrices_AnUnpaidPurchaseGrantsNothing_NothingToRestore()
    {
        GameScene s = Play.Scene();
        Assert.Contains("store: batteries 2; noads $1.99 USD; energy10 $0.99 USD; energy30 $1.99 USD; infinity $4.99 USD", s.Run("store"));
        // With no PaymentBackend installed (AdsTests and StoreTests clear it after each test), the
        // purchase stays unpaid and energy remains at 2.
        Assert.Contains("purchase: energy10 unpaid", s.Run("buy energy10"));
        Assert.Contains("energy 2,", s.Status());
        Assert.Contains("store: Nothing to restore.", s.Run("restore"));
    }

    [Fact]
    public void J21_RateOpensTheStoreLink()
    {
        Assert.Contains("url: https://play.google.com/store/apps/details?id=com.example.mazegame", Play.Scene().Run("rate"));
    }

    [Fact]
    public void J22_AtAWinAnInterstitialShowsInTheCommercialBreak()
    {
        GameScene s = Play.Scene("a");
        s.Do("start", "wait 1");
        string o = s.Keys("RRRR") + s.Run("wait 2");
        // The pattern needs the commercial-break line, the interstitial line and the break-over
        // line in that order, with any lines between them.
        Assert.Matches("ui: commercial break\n(.*\n)*ad: interstitial shown\n(.*\n)*ui: commercial break over", o);
    }

    [Fact]
    public void J23_TextsComeFromTheLanguageFile_TheWinTitleIsPickedAfresh()
    {
        GameScene s = Play.Scene();
        Assert.Equal("Play", s.buttons["start"].GetComponentInChildren<Text>().text);
        Text title = s.winTitle.GetComponent<Text>();
        // UpdateString is called ten times; the picks must include more than one title and only
        // the three win titles, so a title is chosen afresh on each call.
        var picks = Enumerable.Range(0, 10).Select(i => { s.winTitle.UpdateString(); return title.text; }).ToHashSet();
        Assert.True(picks.Count > 1);
        Assert.Subset(new[] { "Well done!", "Great!", "You made it!" }.ToHashSet(), picks);
    }

    [Fact]
    public void J24_TheUiTakesTheCurrentColour_AndTheOpenMenuButtonIsHighlighted()
    {
        GameScene s = Play.Scene("a", 2, CellColorEnum.Yellow);
        // With Yellow saved, the narrator text is already yellow at the menu.
        Color yellow = s.colorManager.GetColorFromEnum(CellColorEnum.Yellow);
        Assert.Equal(yellow, s.narratorText.color);
        Image settings = s.buttons["settings"].GetComponent<Image>();
        s.Run("settings");
        // The open settings button takes the current colour and goes back to white when closed.
        Assert.Equal(yellow, settings.color);
        s.Run("settings");
        Assert.Equal(Color.white, settings.color);
    }

    [Fact]
    public void J25_APressedButtonShrinksAndFades_AndSpringsBack()
    {
        GameScene s = Play.Scene();
        Button rate = s.buttons["rate"];
        UIButtonClick press = rate.GetComponent<UIButtonClick>();
        // Pointer down is sent with null event data. After 0.2 s the button is partway shrunk and
        // faded.
        press.OnPointerDown(null);
        s.RunFor(0.2f);
        Assert.InRange(rate.transform.localScale.x, 0.88f, 0.95f);
        Assert.InRange(rate.GetComponent<CanvasRenderer>().GetAlpha(), 0.6f, 0.8f);
        press.OnPointerUp(null);
        s.RunFor(0.3f);
        // Precision 2 compares to two decimal places, so scale and alpha must have sprung back to
        // 1 within rounding.
        Assert.Equal(1f, rate.transform.localScale.x, 2);
        Assert.Equal(1f, rate.GetComponent<CanvasRenderer>().GetAlpha(), 2);
    }

    [Fact]
    public void J26_TheEditorGeneratesSavesAndLoadsMazes()
    {
        GameScene s = Play.Scene("a");
        // A width of 6 and a depth of 4 give cells 0..6 by 0..4 (MazeTests shows 10 by 10 giving
        // 0..10), so the printed map has five rows of seven characters.
        Assert.Equal(5, s.Run("editor generate 6 4").Split('\n').Count(l => l.Length == 7));
        Assert.Contains("\"cellsType\":[1,1,1,1,1,1,0,", s.Run("editor save"));
        // Map rows print from the highest z down: the first row holds the red door at (2, 2), the
        // second the battery at (3, 1) and the exit.
        Assert.StartsWith("Maze#2\n##D####\nD..B.DE", s.Run("editor load 2"));
        Assert.StartsWith("Maze#1", s.Run("editor prev"));
        Assert.StartsWith("Maze#2", s.Run("editor next"));
    }

    [Fact]
    public void J27_TheWallsAreJoinedIntoTheMazesMesh_AndCanBeShownApart()
    {
        GameScene s = Play.Scene("a");
        s.Do("start", "wait 1");
        Maze maze = s.gameManager.currentMaze;
        MeshRenderer[] walls = maze.cells.Cast<MazeCell>().Where(c => c.cellType == CellType.Wall)
            .Select(c => c.GetComponentInChildren<MeshRenderer>(true)).ToArray();
        // Each wall cell adds eight vertices to the maze's combined mesh, and the wall renderers
        // stay hidden while that mesh is shown.
        Assert.Equal(walls.Length * 8, maze.GetComponent<MeshFilter>().sharedMesh.vertexCount);
        Assert.True(maze.GetComponent<MeshRenderer>().enabled && walls.All(w => !w.enabled));
        MazeMeshOptimizer optimizer = maze.GetComponent<MazeMeshOptimizer>();
        optimizer.ShowCellsMesh();
        Assert.True(!maze.GetComponent<MeshRenderer>().enabled && walls.All(w => w.enabled));
        optimizer.HideCellsMesh();
        Assert.True(maze.GetComponent<MeshRenderer>().enabled && walls.All(w => !w.enabled));
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { Vector3.zero, new Vector3(0, 0, 0.001f), Vector3.right };
        mesh.triangles = new[] { 0, 1, 2 };
        // Vertices closer than 0.01 are welded: the first two points are 0.001 apart and become
        // one, which leaves two vertices.
        Assert.Equal(2, MazeMeshOptimizer.AutoWeld(mesh, 0.01f, 1f).vertexCount);
    }

    [Fact]
    public void J28_ScriptedMovesRollToTheTargetAndTellTheDirector_TheAnimatedControlRolls()
    {
        GameScene s = Play.Scene("a", 1, CellColorEnum.Teal, true);
        // With animated set, a swipe east takes the cube to (3, 1) rather than to the wall, and a
        // second swipe east reaches the exit.
        s.Do("start", "wait 1", "swipe east", "wait 1");
        Assert.Contains("cube (3, 1)", s.Status());
        Assert.Contains("ui: game_win_in", s.Do("swipe east", "wait 2"));

        GameObject go = new GameObject("Dummy");
        Animator animator = go.AddComponent<Animator>();
        animator.AddState("idle");
        // The dummy's forward state lasts 0.5 s, moves along forward and raises AnimFinished at
        // its end. StartMoveFromTo from z = 0 to z = 2 must finish exactly at 2 and bring the win.
        animator.AddState("forward", 0, 0.5f, "idle").Move(Vector3.forward).Event("AnimFinished", 0.5f);
        DummyCube dummy = go.AddComponent<DummyCube>();
        dummy.animator = animator;
        s.Do("next", "wait 2");
        dummy.StartMoveFromTo(Vector3.zero, new Vector3(0, 0, 2), 0);
        Assert.Contains("ui: game_win_in", s.Run("wait 2"));
        Assert.Equal(2f, go.transform.position.z);
    }
}

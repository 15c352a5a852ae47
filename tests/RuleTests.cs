/*
 * Checks the rules under the jobs part by part: maze loading and lookup, colours, saving, charge,
 * doors and walls, items, the narrator queue, the store and ads. Each test launches its own scene
 * through Play.Scene and reads the game's objects directly or through Status and Map.
 * StoreTests.Paying installs a backend that approves every purchase. StoreTests and AdsTests
 * implement IDisposable so that xUnit clears that static backend after each test; otherwise it
 * would carry into later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The rules the jobs rest on, by part, each on a path of its own.</summary>
public class MazeTests
{
    [Fact]
    public void LoadingPutsEachCellAtItsPlaceByTheDocumentedIndex()
    {
        // Maze 2 of set "a" is 7 cells wide and 3 deep. Cell (x, z) is held at flat index x * 3 +
        // z, so (2, 2) is entry 8, and each cell sits at local position (x, 0, z).
        GameScene s = Play.Scene("a");
        s.Run("editor load 2");
        MazeData data = s.mazeGenerator.data;
        Maze maze = s.mazeGenerator.currentMaze;
        for (int x = 0; x <= 6; x++)
        {
            for (int z = 0; z <= 2; z++)
            {
                MazeCell c = maze.cells[x, z];
                int i = x * 3 + z;
                Assert.Equal((x, z, (CellType)data.cellsType[i], (CellColorEnum)data.cellsColor[i], new Vector3(x, 0, z)),
                    (c.coordinates.x, c.coordinates.z, c.cellType, c.cellColor, c.transform.localPosition));
            }
        }
        // Two known cells anchor the data: a red door at (2, 2) and a teal battery at (3, 1).
        Assert.Equal((CellType.Door, CellColorEnum.Red), (maze.cells[2, 2].cellType, maze.cells[2, 2].cellColor));
        Assert.Equal((CellType.Battery, CellColorEnum.Teal), (maze.cells[3, 1].cellType, maze.cells[3, 1].cellColor));
    }

    [Fact]
    public void GetCellIsNullOutsideTheGridAndForWalls()
    {
        GameScene s = Play.Scene("a");
        s.Run("editor load 1");
        Maze maze = s.mazeGenerator.currentMaze;
        // Coordinates off the grid and the wall cell (1, 2) all give null, while an open cell
        // gives the very MazeCell stored in cells.
        Assert.Null(maze.GetCell(new IntVector2(-1, 1)));
        Assert.Null(maze.GetCell(new IntVector2(5, 1)));
        Assert.Null(maze.GetCell(new IntVector2(1, 3)));
        Assert.Null(maze.GetCell(new IntVector2(1, 2)));
        Assert.Same(maze.cells[2, 1], maze.GetCell(new IntVector2(2, 1)));
    }

    [Fact]
    public void GenerateMakesAPerfectMazeInsideWalls()
    {
        GameScene s = Play.Scene();
        // A 10 by 10 generate has cells 0..10 on each axis.
        s.Run("editor generate 10 10");
        Maze maze = s.mazeGenerator.currentMaze;
        Func<int, int, bool> open = (x, z) => maze.GetCell(new IntVector2(x, z)) != null;
        var cells = (from x in Enumerable.Range(0, 11) from z in Enumerable.Range(0, 11) where open(x, z) select (x, z)).ToList();
        // No open cell lies on the border or where x and z are both even. That leaves the 25
        // odd-coordinate rooms, and a tree joining 25 rooms needs 24 passages, hence 2 * 25 - 1 =
        // 49 open cells.
        Assert.DoesNotContain(cells, c => c.x % 10 == 0 || c.z % 10 == 0 || c.x % 2 == 0 && c.z % 2 == 0);
        Assert.Equal(2 * 25 - 1, cells.Count);
        // A breadth-first flood from (1, 1) must reach every open cell; connected and with 49
        // cells, the maze has no loops.
        var seen = new HashSet<(int, int)> { (1, 1) };
        var todo = new Queue<(int x, int z)>(seen);
        while (todo.Count > 0)
        {
            var c = todo.Dequeue();
            foreach (var n in new[] { (c.x + 1, c.z), (c.x - 1, c.z), (c.x, c.z + 1), (c.x, c.z - 1) })
            {
                if (open(n.Item1, n.Item2) && seen.Add(n))
                {
                    todo.Enqueue(n);
                }
            }
        }
        Assert.Equal(cells.Count, seen.Count);
    }
}

public class ColorTests
{
    [Fact]
    public void EveryColourMapsToItsNameAndBack_AnOtherColourToNone()
    {
        ColorManager colors = Play.Scene().colorManager;
        foreach (CellColorEnum e in Enum.GetValues(typeof(CellColorEnum)))
        {
            // Every CellColorEnum value must round-trip through its Color, and a grey that matches
            // no enum colour gives None.
            Assert.Equal(e, colors.GetEnumFromColor(colors.GetColorFromEnum(e)));
        }
        Assert.Equal(CellColorEnum.None, colors.GetEnumFromColor(new Color(0.5f, 0.5f, 0.5f)));
    }

    [Fact]
    public void ABatteryFadesTheCubesLightsAndTheUiToItsColour()
    {
        GameScene s = Play.Scene("a");
        s.Do("start", "wait 1");
        s.Keys("RR");
        // Two rights take level 1's battery, which turns the cube Yellow. Two seconds later both
        // lights and the narrator text must be within a summed RGB difference of 0.05 of yellow.
        s.Run("wait 2");
        Color yellow = s.colorManager.GetColorFromEnum(CellColorEnum.Yellow);
        foreach (Color c in new[] { s.cube.cubeLight.color, s.cube.chandelierLight.color, s.narratorText.color })
        {
            Assert.InRange(Mathf.Abs(c.r - yellow.r) + Mathf.Abs(c.g - yellow.g) + Mathf.Abs(c.b - yellow.b), 0f, 0.05f);
        }
    }
}

public class SaveTests
{
    [Fact]
    public void ReplayingAnEarlierLevelKeepsTheSave()
    {
        GameScene s = Play.Scene("a", 3);
        // Level 3 is saved as reached; replaying and winning level 1 must not lower the save.
        s.Do("levels", "level 1", "start", "wait 1");
        s.Keys("RRRR");
        Assert.Contains("saved level 3 Teal", s.Status());
    }

    [Fact]
    public void AfterTheLastLevelTheNextRunStartsAtLevel1()
    {
        GameScene s = Play.Scene("end", 25);
        s.Do("start", "tap", "wait 2");
        // After level 25 of set "end" is won, the relaunch starts at level 1 with the fresh
        // colour, Teal.
        s.Keys("RRR");
        s = Play.Relaunch("end");
        s.Do("start", "wait 1");
        Assert.StartsWith("level 1 of 25, cube (0, 1)", s.Status());
        Assert.Contains("colour Teal", s.Status());
    }
}

public class ChargeTests
{
    [Fact]
    public void BelowHalfChargeTheLightDims_ARechargeBrightensIt()
    {
        GameScene s = Play.Scene("long");
        s.Do("start", "wait 1");
        // Sixty key presses with no wait between them drain the charge enough to dim the light
        // below 3.9. A battery revive and three seconds bring it back to 4.
        s.Keys(string.Concat(Enumerable.Repeat("RL", 30)), 0);
        Assert.InRange(s.cube.cubeLight.intensity, 0.5f, 3.9f);
        s.Die();
        s.Do("battery", "wait 3");
        Assert.Equal(4f, s.cube.cubeLight.intensity, 1);
    }
}

public class DoorAndWallTests
{
    [Fact]
    public void AKeyIntoAWallLeavesTheCubeFreeToRollOn()
    {
        GameScene s = Play.Scene();
        s.Do("start", "wait 1");
        // The last right key finds no cell to enter, and the up key after it still rolls the cube
        // from (3, 1) to (3, 2).
        s.Keys("RRRRU");
        Assert.Contains("cube (3, 2)", s.Status());
    }

    [Fact]
    public void TheStartDoorStaysShutBehindTheCube()
    {
        GameScene s = Play.Scene("long");
        s.Do("start", "wait 1");
        // The left key back toward (0, 1) is refused because the start door has shut behind the
        // cube.
        s.Keys("RL");
        Assert.Contains("cube (1, 1)", s.Status());
    }

    [Fact]
    public void TheNextLevelsStartDoorStaysShutBehindTheCube()
    {
        GameScene s = Play.Scene("a", 3);
        s.Do("start", "wait 1");
        s.Keys("RRR");
        // The tap ends level 4's camera flight; the same refusal then holds at level 4's start
        // door.
        s.Do("wait 1", "next", "tap", "wait 1.5");
        s.Keys("RLL");
        Assert.Contains("level 4 of 25, cube (1, 1)", s.Status());
    }

    [Fact]
    public void ARightColourDoorLetsTheCubeInOnlyOnceOpen()
    {
        GameScene s = Play.Scene("a", 2, CellColorEnum.Yellow);
        s.Do("start", "wait 1");
        s.Keys("RRR");
        // With no wait after the keys, the door at (5, 1) is still opening, so the second right
        // leaves the cube at (4, 1). A later right, once the door is open, gets through.
        s.Keys("RR", 0);
        Assert.Contains("cube (4, 1)", s.Status());
        s.Keys("R");
        Assert.Contains("cube (5, 1)", s.Status());
    }
}

public class ItemTests
{
    [Fact]
    public void ABoosterLeftLyingCanBeTakenOnceTheBoostEnds()
    {
        GameScene s = Play.Scene("items");
        s.Do("start", "wait 1");
        s.Keys("RR");
        s.Run("wait 10");
        Assert.DoesNotContain("boosted", s.Status());
        // The boost ended during the ten-second wait. Stepping back and over the booster left
        // lying now takes it, and the map shows it gone.
        s.Keys("LRR");
        Assert.Contains("boosted", s.Status());
        Assert.Contains("D..@", s.Map());
    }

    [Fact]
    public void TheLanternIsKeptForTheNextRun()
    {
        GameScene s = Play.Scene("items");
        s.Do("start", "wait 1");
        // The third right takes the lantern; after the relaunch the carried lantern and its button
        // are back.
        s.Keys("RRR");
        s = Play.Relaunch("items");
        s.Do("start", "wait 1");
        Assert.Contains("lanterns 1", s.Status());
        Assert.Contains("lantern button", s.Status());
    }

    [Fact]
    public void ADoubleTapLightsTheLantern()
    {
        GameScene s = Play.Scene("items");
        s.Do("start", "wait 1");
        s.Keys("RRR");
        // Two taps in a row light the carried lantern and use it up.
        s.Do("tap", "tap");
        Assert.Contains("lantern lit", s.Status());
        Assert.Contains("lanterns 0", s.Status());
    }

    [Fact]
    public void OnceTheLanternIsUsedTheOneLeftLyingCanBeTaken()
    {
        GameScene s = Play.Scene("items");
        s.Do("start", "wait 1");
        // The fourth right stops on the second lantern, which is left lying. Once the carried one
        // is lit, stepping off and back picks it up.
        s.Keys("RRRR");
        s.Run("lantern");
        s.Keys("LR");
        Assert.Contains("lanterns 1", s.Status());
        Assert.Contains("D.S.@", s.Map());
    }
}

public class NarratorTests
{
    [Fact]
    public void QueuedLinesPlayInOrderOneAtATime()
    {
        GameScene s = Play.Scene();
        s.ui.AddNarratorSay("one");
        s.ui.AddNarratorSay("two");
        s.ui.StartNarration();
        // Lines queued before StartNarration play in the order added, and each two-second wait
        // logs exactly one of them.
        Assert.Equal("narrator: one\n", s.Run("wait 2"));
        Assert.Equal("narrator: two\n", s.Run("wait 2"));
    }

    [Fact]
    public void ANewHintDropsTheLinesStillQueued_AndWaitsForTheLinePlaying()
    {
        GameScene s = Play.Scene();
        s.ui.AddNarratorSay("one");
        s.ui.AddNarratorSay("two");
        s.ui.StartNarration();
        // InitNarrator while "one" plays drops the queued "two", so "three" follows "one".
        s.ui.InitNarrator();
        s.ui.AddNarratorSay("three");
        s.ui.StartNarration();
        Assert.Equal("narrator: one\nnarrator: three\n", s.Run("wait 6"));
        s.ui.AddNarratorSay("four");
        s.ui.StartNarration();
        s.Run("wait 0.5");
        foreach (string hint in new[] { "five", "six" })
        {
            s.ui.InitNarrator();
            s.ui.AddNarratorSay(hint);
            s.ui.StartNarration();
        }
        // With "four" on screen, two more Init, Add and Start rounds leave only "six" queued and
        // do not cut "four" short.
        Assert.Equal("four", s.narratorText.text);
        Assert.Equal("narrator: six\n", s.Run("wait 6"));
    }

    [Fact]
    public void TheIntroPlaysOnlyOnTheVeryFirstStart()
    {
        GameScene s = Play.Scene();
        s.Do("start", "wait 1", "menu", "wait 3");
        // After menu and a second start, sixteen seconds pass without the intro.
        Assert.DoesNotContain("Hello, little cube!", s.Do("start", "wait 16"));
    }
}

/// <summary>
/// A payment backend that approves every product.
/// </summary>
sealed class PayAll : IPaymentBackend
{
    public bool Pay(Product product)
    {
        return true;
    }
}

public class StoreTests : IDisposable
{
    public static GameScene Paying(string set = null)
    {
        GameScene s = Play.Scene(set);
        StandardPurchasingModule.PaymentBackend = new PayAll();
        return s;
    }

    public void Dispose()
    {
        StandardPurchasingModule.PaymentBackend = null;
    }

    [Fact]
    public void APaidEnergyPackAddsItsEnergy()
    {
        GameScene s = Paying();
        // The energy30 pack adds 30 to the 2 of a fresh install, giving 32 on both the store's
        // battery line and in Status.
        string o = s.Do("store", "buy energy30", "wait 2");
        Assert.Contains("purchase: energy30 paid", o);
        Assert.Contains("store: Thank you!", o);
        Assert.Contains("store: batteries 32;", o);
        Assert.Contains("energy 32,", s.Status());
    }

    [Fact]
    public void PaidInfiniteEnergyTurnsTheButtonsOff_AndRollsCostNothing()
    {
        GameScene s = Paying();
        // After infinity is bought, every pack button is shown as (off), and three rolls leave the
        // charge at 100.
        Assert.EndsWith("(off); energy10 $0.99 USD (off); energy30 $1.99 USD (off); infinity Thank you! Purchased (off)\n", s.Do("store", "buy infinity"));
        s.Do("start", "wait 1");
        s.Keys("RRR");
        Assert.Contains("charge 100 (infinite)", s.Status());
    }

    [Fact]
    public void ARestoreGivesBackAPaidNoAds()
    {
        GameScene s = Paying();
        s.Do("store", "buy noads");
        // NO_ADS is cleared by hand after the purchase, and the restore must set NoAds again.
        PlayerPrefs.SetInt(PrefsTags.NO_ADS, 0);
        Assert.Contains("store: Purchases restored.", s.Do("restore", "wait 2"));
        Assert.True(s.saveManager.NoAds);
    }
}

public class AdsTests : IDisposable
{
    public void Dispose()
    {
        StandardPurchasingModule.PaymentBackend = null;
    }

    [Fact]
    public void WithNoAdsBoughtNoInterstitialComes()
    {
        GameScene s = StoreTests.Paying("a");
        // The second store press closes the store. The level is then won with no commercial break,
        // but the win screen still comes.
        s.Do("store", "buy noads", "store", "start", "wait 1");
        Assert.DoesNotContain("commercial break", s.Keys("RRRR") + s.Run("wait 3"));
        Assert.Contains("game_win_in", s.ScreenState);
    }

    [Fact]
    public void WithNoEnergyLeftTheAdComesOnlyOnEveryThirdDeath()
    {
        GameScene s = Play.Scene("long");
        // With ENERGY_COUNTER at 0 there is no battery button. The first two deaths offer only
        // restart, and the third offers the ad.
        PlayerPrefs.SetInt(PrefsTags.ENERGY_COUNTER, 0);
        s.Do("start", "wait 1");
        Assert.Contains("(buttons: restart)", s.Die());
        s.Do("restart", "wait 1");
        Assert.Contains("(buttons: restart)", s.Die());
        s.Do("restart", "wait 1");
        Assert.Contains("(buttons: ads, restart)", s.Die());
    }

    [Fact]
    public void OnAThirdDeathWithEnergyLeftTheBatteryShowsInsteadOfTheAd()
    {
        GameScene s = Play.Scene("long");
        s.Do("start", "wait 1");
        s.Die();
        s.Do("restart", "wait 1");
        s.Die();
        s.Do("restart", "wait 1");
        // With energy left, the third death offers the battery and no ad.
        Assert.Contains("(buttons: battery 2, restart)", s.Die());
    }
}

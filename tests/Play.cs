using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one global static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene on the game's resources with a test level set (tests/Levels/SET)
/// laid over them, and plays commands on it.
/// </summary>
static class Play
{
    static readonly string Built = Path.Combine(AppContext.BaseDirectory, "Resources");
    static readonly HashSet<string> made = new HashSet<string>();

    public static string Resources(string set)
    {
        if (set == null)
        {
            return Built;
        }
        string dir = Path.Combine(AppContext.BaseDirectory, "Sets", set);
        if (made.Add(set))
        {
            foreach (string file in Directory.GetFiles(Built, "*", SearchOption.AllDirectories)
                .Concat(Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Levels", set))))
            {
                string to = Path.Combine(dir, file.StartsWith(Built) ? Path.GetRelativePath(Built, file) : Path.GetFileName(file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to, true);
            }
        }
        return dir;
    }

    /// <summary>Empty prefs but the saved level (from 1) and colour, as the game saves them; launched.</summary>
    public static GameScene Scene(string set = null, int level = 1, CellColorEnum color = CellColorEnum.Teal, bool animated = false)
    {
        Host.Reset();
        if (level > 1)
        {
            PlayerPrefs.SetInt(PrefsTags.SAVED_LEVEL, level - 1);
            PlayerPrefs.SetInt(PrefsTags.SAVED_COLOR, (int)color);
        }
        GameScene scene = new GameScene(Resources(set), animated);
        scene.Run("wait 2");
        return scene;
    }

    /// <summary>Saves the prefs as the example does when it ends, and launches again on them.</summary>
    public static GameScene Relaunch(string set)
    {
        string prefs = Path.Combine(AppContext.BaseDirectory, "test.prefs");
        Host.SavePrefs(prefs);
        GameScene scene = GameScene.Create(prefs, Resources(set));
        scene.Run("wait 2");
        return scene;
    }

    public static string Do(this GameScene scene, params string[] commands)
    {
        return string.Concat(commands.Select(scene.Run));
    }

    /// <summary>Rolls back and forth until the charge is out; the lose dialog's buttons are up.</summary>
    public static string Die(this GameScene scene, string keys = "RL")
    {
        string output = "";
        for (int i = 0; i < 300 && !scene.cube.discharged; i++)
        {
            output += scene.Keys(keys.Substring(i % keys.Length, 1), 0);
        }
        return output + scene.Run("wait 2");
    }

    /// <summary>A finger put down at that point and held still that long, then lifted.</summary>
    public static void Hold(this GameScene scene, Vector2 position, float seconds)
    {
        int frames = (int)(seconds / Host.DeltaTime);
        for (int i = 0; i <= frames + 1; i++)
        {
            Host.SetTouches(new Touch { position = position, phase = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : TouchPhase.Stationary });
            scene.RunFor(Host.DeltaTime);
        }
    }

    /// <summary>Arrow keys, one cell each (R, L, U, D), with time for a door to open.</summary>
    public static string Keys(this GameScene scene, string keys, float wait = 0.6f)
    {
        return string.Concat(keys.Select(k => scene.Run("key " + (k == 'R' ? "right" : k == 'L' ? "left" : k == 'U' ? "up" : "down"))
            + scene.Run(FormattableString.Invariant($"wait {wait}"))));
    }
}

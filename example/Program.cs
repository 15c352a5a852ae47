using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: loads the saved prefs, builds the scene, runs the launch and then one command a
/// line from standard input until it ends or the game quits; saves the prefs at the end.
///
/// dotnet run --project example [-- --prefs FILE] [--verbose] [--animated]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefsFile = "player.prefs";
        bool animated = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length)
            {
                prefsFile = args[++i];
            }
            else if (args[i] == "--verbose")
            {
                Host.Verbose = true;
            }
            else if (args[i] == "--animated")
            {
                animated = true;
            }
        }

        Host.Reset();
        // Unity seeds Random anew at each startup; the tests keep Host.Reset's fixed seed.
        UnityEngine.Random.InitState(Environment.TickCount);
        Host.LoadPrefs(prefsFile);
        GameScene scene = new GameScene(null, animated);

        // The launch: a couple of seconds for the menu to come up and the music to start.
        Console.Write(scene.Run("wait 2"));
        if (!Console.IsInputRedirected)
        {
            Console.WriteLine("type help for the commands");
        }

        string line;
        while (!scene.Quit && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            Console.Write(scene.Run(line));
        }

        Host.SavePrefs(prefsFile);
    }
}

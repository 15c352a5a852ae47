// Stand-in for UnityEngine: Host, what Unity's player does around the scripts (scenes, frames, input, log) for the example and tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Host
    {
        // The fixed simulated time of one frame (Time.deltaTime and Time.fixedDeltaTime).
        public const float DeltaTime = 0.02f;

        public static event Action Resetting;

        // What the player would see and hear: sounds, links, analytics, ads, and Debug lines when Verbose.
        public static event Action<string> Log;

        public static bool Verbose { get; set; }

        public static bool QuitRequested { get; set; }

        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Write(string line)
        {
            Log?.Invoke(line);
        }

        // A fresh start in the same process: every object is destroyed (no script is called),
        // time, input, prefs, resources and Random start over.
        public static void Reset()
        {
            Engine.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Resources.ClearCache();
            Random.InitState(1);
            QuitRequested = false;
            Resetting?.Invoke();
        }

        // Objects made until EndScene are awakened together at EndScene, as Unity loads a scene.
        public static void BeginScene()
        {
            Engine.buildingScene = true;
        }

        public static void EndScene()
        {
            Engine.buildingScene = false;
            Engine.AwakenAll();
        }

        // One frame, in Unity's order.
        public static void Step()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * DeltaTime;
            Input.BeginFrame();

            Engine.phase = FramePhase.Start;
            Engine.RunStarts();
            Engine.phase = FramePhase.FixedUpdate;
            Engine.CallAll(i => i.FixedUpdate);
            Engine.phase = FramePhase.FixedCoroutines;
            Engine.RunCoroutines(FramePhase.FixedCoroutines);
            Engine.phase = FramePhase.Triggers;
            Collider.RunContacts();
            Engine.phase = FramePhase.Update;
            Engine.CallAll(i => i.Update);
            Engine.phase = FramePhase.Coroutines;
            Engine.RunCoroutines(FramePhase.Coroutines);
            Engine.RunInvokes();
            Engine.phase = FramePhase.LateUpdate;
            Engine.CallAll(i => i.LateUpdate);
            Engine.phase = FramePhase.Animators;
            Engine.RunAnimators();
            Engine.phase = FramePhase.EndOfFrame;
            Engine.RunCoroutines(FramePhase.EndOfFrame);
            Engine.phase = FramePhase.Destroy;
            Engine.RunDestroys();
            Engine.phase = FramePhase.Outside;

            Input.EndFrame();
        }

        // Touches for the next Step only.
        public static void SetTouches(params Touch[] touches)
        {
            Input.nextTouches = touches ?? new Touch[0];
        }

        // A key stays held until set up again.
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
                Input.held.Add(key);
            else
                Input.held.Remove(key);
        }

        // PlayerPrefs from a JSON file ({"key": {"type": "int"|"float"|"string", "value": ...}}); none if it is missing.
        public static void LoadPrefs(string file)
        {
            PlayerPrefs.DeleteAll();
            if (!File.Exists(file))
                return;
            Dictionary<string, PrefEntry> entries = JsonSerializer.Deserialize<Dictionary<string, PrefEntry>>(File.ReadAllText(file));
            foreach (KeyValuePair<string, PrefEntry> pair in entries)
            {
                if (pair.Value.type == "int")
                    PlayerPrefs.SetInt(pair.Key, int.Parse(pair.Value.value, CultureInfo.InvariantCulture));
                else if (pair.Value.type == "float")
                    PlayerPrefs.SetFloat(pair.Key, float.Parse(pair.Value.value, CultureInfo.InvariantCulture));
                else
                    PlayerPrefs.SetString(pair.Key, pair.Value.value);
            }
        }

        public static void SavePrefs(string file)
        {
            Dictionary<string, PrefEntry> entries = new Dictionary<string, PrefEntry>();
            foreach (KeyValuePair<string, object> pair in PlayerPrefs.values)
            {
                PrefEntry entry = new PrefEntry();
                if (pair.Value is int i)
                {
                    entry.type = "int";
                    entry.value = i.ToString(CultureInfo.InvariantCulture);
                }
                else if (pair.Value is float f)
                {
                    entry.type = "float";
                    entry.value = f.ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    entry.type = "string";
                    entry.value = (string)pair.Value;
                }
                entries[pair.Key] = entry;
            }
            File.WriteAllText(file, JsonSerializer.Serialize(entries, new JsonSerializerOptions { WriteIndented = true }));
        }

        class PrefEntry
        {
            public string type { get; set; }
            public string value { get; set; }
        }
    }
}

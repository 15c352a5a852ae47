// Stand-in for UnityEngine: Resources and ScriptableObject; resources are read from Host.ResourcesPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // A .json file becomes a ScriptableObject of the asked type, filled into its public fields;
        // any other file becomes an AudioClip. The name is the file's name without extension.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset) && asset != null)
                return asset;

            string file = Find(path, typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance));
            if (file == null)
                return null;
            string name = Path.GetFileNameWithoutExtension(file);

            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(systemTypeInstance);
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    // Only public instance fields are filled; Unity's own serializer also fills
                    // private fields marked SerializeField.
                    foreach (FieldInfo f in systemTypeInstance.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        JsonElement value;
                        if (doc.RootElement.TryGetProperty(f.Name, out value))
                            f.SetValue(so, value.Deserialize(f.FieldType, options));
                    }
                }
                asset = so;
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)))
            {
                // The clip is made from these numbers alone, not from the file's contents, unlike
                // Unity, which decodes the audio.
                asset = AudioClip.Create(name, 44100, 1, 44100, false);
            }
            else
            {
                // Unlike Unity, which can load prefabs, textures, sprites and text assets, any
                // other asked type gives null here.
                return null;
            }
            asset.name = name;
            cache[key] = asset;
            return asset;
        }

        // Done at once.
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            request.asset = Load(path, type);
            return request;
        }

        static string Find(string path, bool json)
        {
            string full = Path.Combine(Host.ResourcesPath, path);
            if (json)
                return File.Exists(full + ".json") ? full + ".json" : null;
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }

        internal static void ClearCache()
        {
            foreach (Object asset in cache.Values)
                asset.isDestroyed = true;
            cache.Clear();
        }
    }
}

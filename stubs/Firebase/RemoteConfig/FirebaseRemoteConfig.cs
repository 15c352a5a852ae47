// Stand-in for Firebase Remote Config: there is no server, so a fetch succeeds with no values.
using System;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            // No value is ever set, so every key reads as empty.
            return new ConfigValue("");
        }
    }
}

// Stand-in for UnityEngine: AudioClip, a named sound placeholder with a length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = frequency > 0 ? lengthSamples / (float)frequency : 0f;
            return clip;
        }
    }
}

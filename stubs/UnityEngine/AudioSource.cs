// Stand-in for UnityEngine: AudioSource, which writes each sound it plays to the host's log unless muted.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float oneShotEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        // True after Play until Stop, and while a one-shot lasts.
        public bool isPlaying
        {
            get { return playing || Time.time < oneShotEnd; }
        }

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            Sound(clip);
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
                return;
            oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
            Sound(clip);
        }

        private void Sound(AudioClip played)
        {
            if (!mute)
                Host.Write("sound: " + played.name);
        }
    }
}

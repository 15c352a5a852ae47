/*
 * Loads an audio clip from Resources when the component starts, then plays it looping on the
 * assigned source, fading up from silence to MaxVolume. Start runs the load coroutine, which
 * starts the fade-in only after the request finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioSourceFader : MonoBehaviour
{
    public AudioSource source;

    private AudioClip Music;

    public float MaxVolume = 0.2f;
	private void Start ()
    {
        
        StartCoroutine(LoadMusic());
        

    }

    IEnumerator LoadMusic()
    {
        ResourceRequest request = Resources.LoadAsync("Audio/1", typeof(AudioClip));

        yield return request;
        Music = request.asset as AudioClip; 
        StartCoroutine(FadeIn());
    }
    

    IEnumerator FadeOut()
    {
        while (source.volume > 0.01f)
        {
            // Drops one unit per second until the volume is near zero, then the lines below set it
            // to exactly zero.
            source.volume -= Time.deltaTime / 1f;
            yield return null;
        }

        source.volume = 0;
        source.Stop();
    }
    
    IEnumerator FadeIn()
    {
        source.clip = Music;
        source.volume = 0;
        source.loop = true;
        source.Play();
        while (source.volume < MaxVolume)
        {

            // Rises by 0.1 per second, so the default 0.2 is reached in about two seconds. The
            // last frame can overshoot MaxVolume slightly.
            source.volume += Time.deltaTime / 10f;
            

            yield return null;
        }
    }

    void OnStarMenuAppear()
    {
        

    }

    void PlaySound()
    {
        if (!source.isPlaying)
        {
            source.volume = 1f;
            source.Play();
        }
    }

    void StopSound()
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
    }
}

/*
 * Runs a repeating timer that fires after a random delay between TimerMin and TimerMax seconds,
 * starting once GameManager reports a level loaded. Each time it fires, ShowPopUpAdsForIlluminator
 * stops every coroutine on this component and starts a fresh timer, so the cycle repeats with a
 * new delay. It subscribes to GameManager and cube events in Start and removes those subscriptions
 * in OnDisable.
 */
using UnityEngine;
using System.Collections;

public class PopUpEventsManager : MonoBehaviour
{
    private GameManager gm;
    private IEnumerator timerCoroutine;
    public float TimerMin = 60.0f;
    public float TimerMax = 300.0f;

    private void Start()
    {
        gm = GameManager.instance;
        gm.LevelLoadedEvent += OnLevelLoaded;
        gm.cube.IlluminatorPickedUpEvent += OnIlluminatorPickedUp;
        gm.cube.IlluminatorTurnOnEvent += OnIlluminatorTurnOn;
    }
    
    private void ShowPopUpAdsForIlluminator()
    {
        StopAllCoroutines();
        timerCoroutine = ShowAdsTimer();
        StartCoroutine(timerCoroutine);
    }

    IEnumerator ShowAdsTimer()
    {
        // With the defaults, the float overload picks any delay from 60 to 300 seconds.
        var timer = Random.Range(TimerMin, TimerMax);
        yield return new WaitForSeconds(timer);
        ShowPopUpAdsForIlluminator();
    }

    private void OnIlluminatorTurnOn()
    {
        
    }

    private void OnIlluminatorPickedUp()
    {
        
    }

    private void OnLevelLoaded(int level)
    {
        timerCoroutine = ShowAdsTimer();
        StartCoroutine(timerCoroutine);
    }

    private void OnDisable()
    {
        gm.LevelLoadedEvent -= OnLevelLoaded;
        gm.cube.IlluminatorPickedUpEvent -= OnIlluminatorPickedUp;
        gm.cube.IlluminatorTurnOnEvent -= OnIlluminatorTurnOn;
    }
}

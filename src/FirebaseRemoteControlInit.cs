using System;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Fetches the remote config at start and tells when the fetch succeeded. The event comes from the
/// fetch's thread, so subscribers go through UnityMainThreadDispatcher.
/// </summary>
public class FirebaseRemoteControlInit : MonoBehaviour
{
    public delegate void FetchCompleteSuccessDelegate();
    public event FetchCompleteSuccessDelegate FetchCompleteSuccess;

    void Start()
    {
        Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled && FetchCompleteSuccess != null)
            {
                FetchCompleteSuccess();
            }
        }, TaskContinuationOptions.ExecuteSynchronously);
    }
}

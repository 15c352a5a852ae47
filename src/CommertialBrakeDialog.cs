using UnityEngine;

/// <summary>
/// The commercial-break dialog: up while the interstitial shows, down when it closes.
/// </summary>
public class CommertialBrakeDialog : MonoBehaviour
{
    public void OnCommertialDialogUp()
    {
        gameObject.SetActive(true);
        AdManager.Instance.AdClosedEvent += OnCommertialDialogDown;
        AdManager.Instance.ShowInterstitialWithDelay(1f);
    }

    public void OnCommertialDialogDown()
    {
        AdManager.Instance.AdClosedEvent -= OnCommertialDialogDown;
        gameObject.SetActive(false);
    }
}

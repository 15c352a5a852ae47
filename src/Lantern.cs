using System.Collections;
using UnityEngine;

/// <summary>
/// On the cube's chandelier light: dims with the charge, and shines bright for a while when the
/// lantern is used.
/// </summary>
public class Lantern : MonoBehaviour
{
    public float brightIntensity = 8f;
    public float brightTime = 10f;

    private Light lanternLight;
    private float normalIntensity;
    private bool lit;
    private IEnumerator shineCoroutine;

    void Awake()
    {
        lanternLight = GetComponent<Light>();
        normalIntensity = lanternLight.intensity;
    }

    public void ChangeIntensity(float intensity)
    {
        normalIntensity = intensity;

        if (!lit)
        {
            lanternLight.intensity = intensity;
        }
    }

    public void TurnOn()
    {
        if (shineCoroutine != null)
        {
            StopCoroutine(shineCoroutine);
        }

        shineCoroutine = Shine();
        StartCoroutine(shineCoroutine);
    }

    IEnumerator Shine()
    {
        lit = true;
        lanternLight.intensity = brightIntensity;

        yield return new WaitForSeconds(brightTime);

        lit = false;
        lanternLight.intensity = normalIntensity;
    }

    // Deactivation stops the coroutine, so the light goes back to normal here.
    void OnDisable()
    {
        if (lit)
        {
            lit = false;
            lanternLight.intensity = normalIntensity;
        }
    }
}

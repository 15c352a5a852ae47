/*
 * Sets this object's particle emission rate to emissionRate while the parent CubeControl reports
 * isMoving, and to zero otherwise, checking again on every physics step.
 */
using UnityEngine;

public class Crumbs : MonoBehaviour
{
    private CubeControl cube;
    public ParticleSystem particleSystem;

    ParticleSystem.EmissionModule emission;
    public float emissionRate = 3f;

    void Start()
    {
        cube = GetComponentInParent<CubeControl>();
    }

    void FixedUpdate()
    {
        // The emission module is a handle that writes through to the particle system, so setting
        // rateOverTime on it changes the live system.
        emission = particleSystem.emission;

        if (cube.isMoving) {
            emission.rateOverTime = emissionRate;
        } else {
            emission.rateOverTime = 0f;
        }
    }
}

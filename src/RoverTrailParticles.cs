/*
 * Plays a particle system while the referenced PlayerMovement reports nonzero input and stops it
 * otherwise, polling MoveInput every frame. A missing reference is logged once at Start, and after
 * that Update simply returns.
 */
using UnityEngine;

public class RoverTrailParticles : MonoBehaviour
{
    [Header("References")]
    public ParticleSystem trailParticles;
    public PlayerMovement playerMovement;

    void Start()
    {
        if (trailParticles == null)
            Debug.LogWarning("Trail particle system is not assigned!");

        if (playerMovement == null)
            Debug.LogWarning("PlayerMovement reference is not assigned!");
    }

    void Update()
    {
        if (trailParticles == null || playerMovement == null)
            return;

        // Use MoveInput from PlayerMovement
        if (playerMovement.MoveInput != Vector2.zero)
        {
            if (!trailParticles.isPlaying)
                trailParticles.Play();
        }
        else
        {
            if (trailParticles.isPlaying)
                trailParticles.Stop();
        }
    }
}

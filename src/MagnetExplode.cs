/*
 * On the first Explode call, hides the optional visual, plays the explosion particles and destroys
 * the object after destroyDelay seconds so the effect can play. Later calls do nothing.
 */
using UnityEngine;

public class MagnetExplode : MonoBehaviour
{
    [Header("Explosion Settings")]
    public ParticleSystem explosionParticles;

    [Header("Optional")]
    public GameObject magnetVisual;
    public float destroyDelay = 1.5f;

    bool exploded = false;

    public void Explode()
    {
        if (exploded) return;
        exploded = true;

        if (magnetVisual != null)
            magnetVisual.SetActive(false);

        if (explosionParticles != null)
            explosionParticles.Play();

        Destroy(gameObject, destroyDelay);
    }
}

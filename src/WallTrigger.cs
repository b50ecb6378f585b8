/*
 * Opens a wall once, when an object with a RoverPickup enters while holding a Magnet-tagged
 * object. It sets the animator bool, plays the door sound and disables the wall collider when the
 * clip ends. It then hides the magnet and destroys it.
 */
using UnityEngine;
using System.Collections;

public class WallTrigger : MonoBehaviour
{
    [Header("References")]
    public Collider wallCollider;
    public Animator wallAnimator;
    public AudioSource doorAudio;

    [Header("Explosion Settings")]
    public ParticleSystem explosionParticle;
    public string openTriggerParam = "OpenTrigger";

    private bool hasOpened = false;

    private void OnTriggerEnter(Collider other)
    {
        if (hasOpened) return;

        // GetComponent looks only at the entering collider's own object, so a RoverPickup on a
        // parent object is not found.
        RoverPickup rover = other.GetComponent<RoverPickup>();
        if (rover != null)
        {
            GameObject heldObject = rover.GetHeldObject();
            if (heldObject != null && heldObject.CompareTag("Magnet"))
            {
                Debug.Log("Rover with magnet detected! Playing animation and sound.");

                if (wallAnimator != null)
                    wallAnimator.SetBool(openTriggerParam, true);

                // Start coroutine to wait for sound to finish, then disable collider
                if (doorAudio != null)
                    StartCoroutine(DisableColliderAfterSound(doorAudio));

                ExplodeMagnet(heldObject);
                hasOpened = true;
            }
        }
    }

    private IEnumerator DisableColliderAfterSound(AudioSource audio)
    {
        if (wallCollider == null || audio == null)
            yield break;

        audio.Play();
        // The wait lasts the clip's length. For example, a 2.5 second clip keeps the wall solid
        // for 2.5 seconds after the trigger.
        yield return new WaitForSeconds(audio.clip.length); // wait for the full sound to finish
        wallCollider.enabled = false;
        Debug.Log("Collider disabled after sound finished!");
    }

    private void ExplodeMagnet(GameObject magnet)
    {
        if (explosionParticle != null)
        {
            explosionParticle.transform.position = magnet.transform.position;
            explosionParticle.Play();
        }

        MeshRenderer[] renderers = magnet.GetComponentsInChildren<MeshRenderer>();
        foreach (var r in renderers)
        {
            r.enabled = false;
        }

        Collider col = magnet.GetComponent<Collider>();
        if (col != null)
            col.enabled = false;

        // The magnet's meshes and collider are turned off at once, and the object itself is
        // destroyed one second later.
        Destroy(magnet, 1f);
    }
}

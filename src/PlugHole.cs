/*
 * Turns a drone hazard off while an object with the configured tag is inside this trigger, and
 * turns it back on when that object leaves. Entering disables the push zone object and the knock
 * script and stops both particle systems; exiting reverses each of these steps. Nothing is
 * counted, so if two tagged objects overlap, the first to leave re-enables everything while the
 * other is still inside.
 */
using UnityEngine;

public class PlugHole : MonoBehaviour
{
    [Header("Objects to disable")]
    public GameObject dronePushZone;
    public MonoBehaviour droneKnockScript;

    [Header("Particle Systems")]
    public ParticleSystem particle1;
    public ParticleSystem particle2;

    [Header("Tag to detect")]
    public string plugTag = "Plug";

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(plugTag))
        {
            if (dronePushZone != null)
                dronePushZone.SetActive(false);

            if (droneKnockScript != null)
                droneKnockScript.enabled = false;

            if (particle1 != null)
                particle1.Stop();

            if (particle2 != null)
                particle2.Stop();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(plugTag))
        {
            if (dronePushZone != null)
                dronePushZone.SetActive(true);

            if (droneKnockScript != null)
                droneKnockScript.enabled = true;

            if (particle1 != null)
                particle1.Play();

            if (particle2 != null)
                particle2.Play();
        }
    }
}

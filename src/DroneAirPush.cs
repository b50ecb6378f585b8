/*
 * Drives a hold-to-push air blast for the drone. Pressing the south button on the chosen gamepad
 * or the keyboard key starts the particles and sound. Holding it applies outward impulses to
 * nearby tagged rigidbodies every frame, and releasing it stops the effects. The gamepad and
 * keyboard flags are ORed together, so either device can start, keep up or end the push.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class DroneAirPush : MonoBehaviour
{
    public ParticleSystem airPushParticles;
    public AudioSource airPushAudio;
    public LayerMask pushableLayer;
    public float pushForce = 10f;
    public float pushRadius = 5f;

    [Header("Keyboard")]
    public Key airPushKey = Key.Enter; // Klávesnice tlačítko

    /// <summary>
    /// Makes the effects start once per press and stop once per release, rather than restarting
    /// every frame.
    /// </summary>
    private bool isPushing = false;
    private Gamepad assignedPad; // Gamepad pro drona

    void Update()
    {
        bool pressed = false;
        bool held = false;
        bool released = false;

        // --- Gamepad ---
        if (Gamepad.all.Count > 0)
        {
            // With one pad connected, the first pad is used. With two or more, the pad at index 1
            // is used.
            assignedPad = (Gamepad.all.Count == 1) ? Gamepad.all[0] : Gamepad.all[1];

            if (assignedPad.buttonSouth.wasPressedThisFrame) pressed = true;
            if (assignedPad.buttonSouth.isPressed) held = true;
            if (assignedPad.buttonSouth.wasReleasedThisFrame) released = true;
        }

        // --- Keyboard ---
        if (Keyboard.current != null)
        {
            if (Keyboard.current[airPushKey].wasPressedThisFrame) pressed = true;
            if (Keyboard.current[airPushKey].isPressed) held = true;
            if (Keyboard.current[airPushKey].wasReleasedThisFrame) released = true;
        }

        // --- Spuštění efektu ---
        if (!isPushing && pressed)
        {
            isPushing = true;
            if (airPushParticles != null) airPushParticles.Play();
            if (airPushAudio != null) airPushAudio.Play();
        }

        // --- Udržení ---
        if (isPushing && held)
        {
            // The push is scaled by the frame time, so the total push is the same at any frame rate.
            PushObjects();
        }

        // --- Ukončení ---
        if (isPushing && released)
        {
            isPushing = false;
            if (airPushParticles != null) airPushParticles.Stop();
            if (airPushAudio != null) airPushAudio.Stop();
        }
    }

    void PushObjects()
    {
        // Only colliders on pushableLayer within pushRadius are found. They are then filtered by
        // the Pickable or Magnet tag, and any hit without a Rigidbody is ignored.
        Collider[] objects = Physics.OverlapSphere(transform.position, pushRadius, pushableLayer);

        foreach (Collider obj in objects)
        {
            if (obj.CompareTag("Pickable") || obj.CompareTag("Magnet"))
            {
                Rigidbody rb = obj.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    // The direction points from the drone to the object's pivot, so objects are
                    // pushed straight outward. A pivot exactly at the drone normalizes to zero and
                    // gets no push.
                    Vector3 dir = (obj.transform.position - transform.position).normalized;
                    rb.AddForce(dir * pushForce * Time.deltaTime, ForceMode.Impulse);
                }
            }
        }
    }
}

/*
 * Toggles control between the rover and the drone when the first gamepad's right trigger or a
 * keyboard key is pressed. Each toggle flips droneActive and plays the switch sound at a random
 * pitch. It then enables one side's movement and PlayerInput and disables the other's. The drone's
 * own body and physics changes are handed to DroneController.SwitchToActive or SwitchToCarried.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CharacterSwitcher : MonoBehaviour
{
    [Header("References")]
    public PlayerMovement roverMovement;
    public DroneController droneController;

    public PlayerInput roverInput;
    public PlayerInput droneInput;

    [Header("Spawn Points")]
    public Transform droneSpawnPoint;

    [Header("Audio")]
    public AudioSource switchAudioSource;

    [Header("Keyboard")]
    public Key switchKey = Key.Tab;
    public float pitchRandomRange = 0.15f;

    /// <summary>
    /// Starts false, so the first toggle goes to the drone. It is kept only here and is never read
    /// back from DroneController.
    /// </summary>
    private bool droneActive = false;

    void Update()
    {
        // Gamepad navigace: right trigger
        if (Gamepad.all.Count > 0)
        {
            if (Gamepad.all[0].rightTrigger.wasPressedThisFrame)
            {
                Debug.Log("Switch triggered by Gamepad");
                ToggleCharacter();
                // Returning skips the keyboard check, so a trigger press and a key press in the
                // same frame toggle once rather than cancelling each other out.
                return;
            }
        }

        // Klávesnice: Tab (nebo jiný nastavený klíč)
        if (Keyboard.current != null && Keyboard.current[switchKey].wasPressedThisFrame)
        {
            Debug.Log("Switch triggered by Keyboard");
            ToggleCharacter();
        }
    }

    void ToggleCharacter()
    {
        droneActive = !droneActive;

        if (switchAudioSource != null)
        {
            // With the default range of 0.15, the pitch falls between 0.85 and 1.15.
            float randomPitch = 1f + Random.Range(-pitchRandomRange, pitchRandomRange);
            switchAudioSource.pitch = randomPitch;
            switchAudioSource.Play();
        }

        if (droneActive)
        {
            roverMovement.enabled = false;
            if (roverInput != null)
                roverInput.enabled = false;

            droneController.SwitchToActive();

            if (droneInput != null)
                droneInput.enabled = true;

            // The active drone is placed at droneSpawnPoint on every switch to the drone, so it
            // does not resume from where it was left.
            if (droneController.activeDrone != null && droneSpawnPoint != null)
            {
                droneController.activeDrone.transform.position = droneSpawnPoint.position;
                droneController.activeDrone.transform.rotation = droneSpawnPoint.rotation;
            }

            if (droneController.carriedDrone != null)
                droneController.carriedDrone.SetActive(false);

            if (droneController.droneArrow != null)
                droneController.droneArrow.SetActive(true);

            Debug.Log("Switched to DRONE");
        }
        else
        {
            droneController.SwitchToCarried();

            if (droneInput != null)
                droneInput.enabled = false;

            roverMovement.enabled = true;
            if (roverInput != null)
                roverInput.enabled = true;

            if (droneController.droneArrow != null)
                droneController.droneArrow.SetActive(false);

            Debug.Log("Switched to ROVER");
        }
    }
}

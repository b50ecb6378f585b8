/*
 * Chooses single-player or two-player mode from the number of connected gamepads and sets up the
 * rover, the drone and the UI to match. In single-player, the drone starts carried, and Tab or the
 * SwitchCharacter action toggles between rover and drone. In two-player, the drone is spawned
 * active with its own input enabled. Backspace flips the mode at runtime and reapplies it, and
 * isSinglePlayer and droneActive are the state that ApplyMode, ToggleCharacter and SyncUI all
 * read.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class GameManager : MonoBehaviour
{
    [Header("Players")]
    public PlayerMovement roverMovement;
    public DroneController droneController;

    [Header("Input")]
    public PlayerInput roverInput;
    public PlayerInput droneInput;

    [Header("UI")]
    public UIInfoManager uiInfo;

    private bool isSinglePlayer = true;
    private bool droneActive = false;

    // =========================
    // BOOT
    // =========================
    void Awake()
    {
        Debug.Log("✅ GameManager ACTIVE");
    }

    void Start()
    {
        // check controllers after Unity input is ready
        StartCoroutine(SetupControllers());
    }

    System.Collections.IEnumerator SetupControllers()
    {
        yield return new WaitForSeconds(0.1f);
        DetectControllers();
        ApplyMode();
    }

    // =========================
    // INPUT
    // =========================
    void Update()
    {
        // DEV toggle mode
        if (Keyboard.current != null && Keyboard.current.backspaceKey.wasPressedThisFrame)
        {
            isSinglePlayer = !isSinglePlayer;

            Debug.Log($"🔁 MODE SWITCH → SinglePlayer = {isSinglePlayer}");

            ApplyMode();
        }

        // Tab - do toho samého
        if (isSinglePlayer && Keyboard.current != null && Keyboard.current.tabKey.wasPressedThisFrame)
        {
            ToggleCharacter();
        }
    }


    void DetectControllers()
    {
        var gamepads = Gamepad.all;
        Debug.Log($"🎮 Gamepads detected: {gamepads.Count}");

        // Zero or one gamepad means single-player; two or more means two-player.
        isSinglePlayer = gamepads.Count < 2;
    }

    // =========================
    // MODE APPLY
    // =========================
    void ApplyMode()
    {
        Debug.Log("⚙ APPLY MODE");

        if (roverInput != null)
            roverInput.enabled = true;

        // Drone input is enabled only in two-player mode. Rover input and movement stay enabled in
        // both modes.
        if (droneInput != null)
            droneInput.enabled = !isSinglePlayer;

        if (droneController != null)
        {
            if (isSinglePlayer)
            {
                droneController.SwitchToCarried();   // dron v roveru
                droneActive = false;
                Debug.Log("➡ SINGLE → ROVER ACTIVE");
            }
            else
            {
                droneController.SwitchToActive();    // dron se spawne hned
                droneActive = true;
                Debug.Log("➡ MULTIPLAYER → DRONE ACTIVE");
            }
        }

        if (roverMovement != null)
            roverMovement.enabled = true;

        SyncUI();
    }

    // =========================
    // SINGLE PLAYER TAB
    // =========================
    void ToggleCharacter()
    {
        if (droneController == null) return;

        // Both callers check isSinglePlayer before reaching this point. The toggle changes the
        // drone and rover movement but leaves the PlayerInput components as they are.
        droneActive = !droneActive;

        if (droneActive)
        {
            droneController.SwitchToActive();
            if (roverMovement != null)
                roverMovement.enabled = false;

            Debug.Log("➡ SWITCH → DRONE");
        }
        else
        {
            droneController.SwitchToCarried();
            if (roverMovement != null)
                roverMovement.enabled = true;

            Debug.Log("➡ SWITCH → ROVER");
        }

        SyncUI();
    }

    // =========================
    // 🎨 UI
    // =========================
    void SyncUI()
    {
        Debug.Log("🎨 SyncUI");

        if (uiInfo == null)
        {
            Debug.LogError("❌ UIInfoManager není přiřazen!");
            return;
        }

        // Two-player mode shows the multiplayer panel whatever droneActive is. Single-player mode
        // picks the drone or rover panel.
        if (!isSinglePlayer)
        {
            uiInfo.ShowMultiplayer();
            return;
        }

        if (droneActive)
            uiInfo.ShowDrone();
        else
            uiInfo.ShowRover();
    }



    public void SwitchCharacter(UnityEngine.InputSystem.InputValue value)
    {
        if (!isSinglePlayer) return;
        // Acts only on the press, not on the release, so one button press toggles once.
        if (!value.isPressed) return;

        ToggleCharacter();
    }
}

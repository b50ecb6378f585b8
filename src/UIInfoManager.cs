/*
 * Switches between three UI panels so that only the requested one is active, and turns the shared
 * canvas on first.
 */
using UnityEngine;

public class UIInfoManager : MonoBehaviour
{
    [Header("ONLY ONE CANVAS")]
    public GameObject uiCanvas; // perma ON

    [Header("States")]
    public GameObject multiplayerUI;
    public GameObject roverUI;
    public GameObject droneUI;

    void Awake()
    {
        Debug.Log("UI MANAGER ACTIVE ON: " + gameObject.name);
    }

    public void ShowMultiplayer()
    {
        Debug.Log("UI ? Multiplayer");
        EnableOnly(multiplayerUI);
    }

    public void ShowRover()
    {
        Debug.Log("UI ? Rover");
        EnableOnly(roverUI);
    }

    public void ShowDrone()
    {
        Debug.Log("UI ? Drone");
        EnableOnly(droneUI);
    }

    void EnableOnly(GameObject active)
    {
        if (uiCanvas != null)
            uiCanvas.SetActive(true); // Canvas ALWAYS active

        // All three panels are switched off without null checks, so each must be assigned; passing
        // null to EnableOnly leaves all three hidden.
        multiplayerUI.SetActive(false);
        roverUI.SetActive(false);
        droneUI.SetActive(false);

        if (active != null)
            active.SetActive(true);
    }
}

/*
 * Reloads the active scene by its build index when the referenced action is pressed, and keeps the
 * action enabled only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SceneRestartController : MonoBehaviour
{
    [Header("Input")]
    public InputActionReference restartAction;

    void OnEnable()
    {
        if (restartAction != null)
            restartAction.action.Enable();
    }

    void OnDisable()
    {
        if (restartAction != null)
            restartAction.action.Disable();
    }

    void Update()
    {
        if (restartAction != null && restartAction.action.WasPressedThisFrame())
        {
            RestartScene();
        }
    }

    void RestartScene()
    {
        // Reloading by build index requires the scene to be listed in the build settings; the
        // reload rebuilds every scene object from scratch.
        UnityEngine.SceneManagement.SceneManager.LoadScene(
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex
        );
    }
}

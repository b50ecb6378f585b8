/*
 * Menu button handlers: starting plays the assigned cutscene if there is one, and exiting quits
 * the application.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public MainMenuCutscenePlayer cutscenePlayer;
    
    public void StartGame()
    {
        // Start the cutscene
        if (cutscenePlayer != null)
        {
            cutscenePlayer.PlayCutscene();
        }
    }

    public void ExitGame()
    {
        Debug.Log("Game Quit");
        Application.Quit();
    }
}

using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

/// <summary>
/// Hides the menu, plays the intro video with audio paused, then loads nextSceneName when the video
/// reaches its end.
/// </summary>
public class MainMenuCutscenePlayer : MonoBehaviour
{
    public VideoPlayer videoPlayer;      // VideoPlayer na scéně (Main Camera)
    public string nextSceneName;         // jméno scény, na kterou se přejde po videu

    [Header("Menu Root (optional)")]
    public GameObject menuRoot;   // parent pro menu

    [Header("Extra Menu Objects to Hide")]
    public GameObject[] menuObjects;   // další objekty na skrytí

    [Header("Cutscene UI")]
    public GameObject cutsceneCanvas;   // canvas pro cutscénu

    public void PlayCutscene()
    {
        Debug.Log("Starting MAIN MENU cutscene");

        // 🔥 Schování menu
        if (menuRoot != null)
            menuRoot.SetActive(false);

        // extra objekty (panely, nadpisy, apod.)
        if (menuObjects != null)
        {
            foreach (var obj in menuObjects)
            {
                if (obj != null)
                    obj.SetActive(false);
            }
        }

        // Zobrazit Canvas cutscény
        if (cutsceneCanvas != null)
            cutsceneCanvas.SetActive(true);

        // pauza zvuku (stejné jako ve hře)
        AudioListener.pause = true;

        // start videa
        videoPlayer.loopPointReached -= OnVideoEnd; // pojistka
        // Unsubscribing first keeps a repeated PlayCutscene call from registering OnVideoEnd twice
        // and loading the scene twice.
        videoPlayer.loopPointReached += OnVideoEnd;
        videoPlayer.Play();
    }

    void OnVideoEnd(VideoPlayer vp)
    {
        Debug.Log("Cutscene finished → loading next scene");

        // Audio must be unpaused before loading, since AudioListener.pause is global and would
        // stay on in the next scene.
        AudioListener.pause = false;
        SceneManager.LoadScene(nextSceneName);
        // cutsceneCanvas zůstane zapnutý, protože se načte nová scéna
    }
}

/*
 * Plays a video cutscene once when an object tagged Rover enters the trigger. It shows the canvas,
 * disables both player controllers and pauses global audio. When the video reaches its end, it
 * restores all of these and loads the Main_Menu scene.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class CutsceneTrigger : MonoBehaviour
{
    public VideoPlayer videoPlayer;
    public GameObject cutsceneCanvas;
    public MonoBehaviour playerController1;
    public MonoBehaviour playerController2;

    bool triggered = false;

    void Start()
    {
        // The canvas must be assigned; it stays hidden until the trigger fires.
        cutsceneCanvas.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (triggered) return;

        if (other.CompareTag("Rover"))
        {
            triggered = true;

            cutsceneCanvas.SetActive(true);

            // VYPNOUT OBA PLAYERY
            if (playerController1 != null)
                playerController1.enabled = false;

            if (playerController2 != null)
                playerController2.enabled = false;

            AudioListener.pause = true;

            videoPlayer.Play();
            // The end handler is attached here, and the triggered flag ensures it is added only
            // once.
            videoPlayer.loopPointReached += EndCutscene;
        }
    }

    void EndCutscene(VideoPlayer vp)
    { 

        // ZAPNE ZPĚT PLAYERY
        if (playerController1 != null)
            playerController1.enabled = true;

        if (playerController2 != null)
            playerController2.enabled = true;

        AudioListener.pause = false;

        cutsceneCanvas.SetActive(false);

        SceneManager.LoadScene("Main_Menu");
    }
}

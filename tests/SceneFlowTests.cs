/*
 * Checks scene changes: the Game scene's cutscene trigger, the menu's start and exit buttons, the
 * R reload and the animated menu logo. Each test loads Game or Main_Menu, acts through keys or
 * direct calls, counts frames, and checks the active scene name, AudioListener.pause, enabled
 * flags and shown sprites.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The cutscenes, the menu, restarting and the menu's logo.</summary>
public class SceneFlowTests : SceneTest
{
    /// <summary>
    /// This is the menu counterpart of LoadGame, with one frame run after loading.
    /// </summary>
    static void LoadMenu()
    {
        Scenes.Register();
        SceneManager.LoadScene("Main_Menu");
        Run();
    }

    [Fact]
    public void TheRoverEnteringTheCutscenePlaysIt_ThenTheMenuLoads_TheDroneDoesNot()
    {
        LoadGame();
        CutsceneTrigger cutscene = Scenes.Cutscene;
        PlayerMovement rover = Scenes.Rover.GetComponent<PlayerMovement>();
        DroneController drone = Scenes.Drone.GetComponent<DroneController>();

        Hold(keyboard.tabKey);
        // The drone is flown past z = 21 and then handed back. The canvas still being inactive
        // shows the drone did not start the cutscene.
        DriveUntil(Key.UpArrow, () => Scenes.Drone.transform.position.z > 21f);
        Hold(keyboard.tabKey);
        Assert.False(cutscene.cutsceneCanvas.activeSelf);

        // The rover is driven until the canvas shows. Both characters are then disabled, audio is
        // paused and the video plays.
        DriveUntil(Key.W, () => cutscene.cutsceneCanvas.activeSelf);
        Assert.False(rover.enabled);
        Assert.False(drone.enabled);
        Assert.True(AudioListener.pause);
        Assert.True(cutscene.videoPlayer.isPlaying);

        // The scene is still Game after 110 frames and Main_Menu after 120, so the switch falls
        // between about 1.83 s and 2 s. The flags are then restored.
        Run(110);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Run(10);
        Assert.Equal("Main_Menu", SceneManager.GetActiveScene().name);
        Assert.True(rover.enabled && drone.enabled);
        Assert.False(AudioListener.pause);
        Assert.False(cutscene.cutsceneCanvas.activeSelf);
    }

    [Fact]
    public void StartHidesTheMenuAndPlaysTheIntro_ThenTheGameLoads_ExitQuits()
    {
        LoadMenu();
        MainMenuCutscenePlayer intro = Scenes.Menu.cutscenePlayer;

        Scenes.Menu.StartGame();
        Assert.False(intro.menuRoot.activeSelf);
        Assert.False(intro.menuObjects[0].activeSelf);
        Assert.True(intro.cutsceneCanvas.activeSelf);
        Assert.True(AudioListener.pause);
        Assert.True(intro.videoPlayer.isPlaying);
        // The intro runs between 118 and 121 frames before the Game scene loads with audio
        // resumed.
        Run(118);
        Assert.Equal("Main_Menu", SceneManager.GetActiveScene().name);
        Run(3);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.False(AudioListener.pause);

        LoadMenu();
        bool quit = false;
        // The handler on Application.quitting confirms ExitGame raises it. It is removed again
        // because engine state is static and would carry into later tests.
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Assert.Contains("Game Quit", Logged(Scenes.Menu.ExitGame));
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void RReloadsTheGame_RoverAtItsStartAndCounterAtZero()
    {
        LoadGame();
        // Driving past z = 3.5 raises the counter to 1/3.
        DriveUntil(Key.W, () => Scenes.Rover.transform.position.z > 3.5f);
        Assert.Equal("1/3", Scenes.Counter.text);

        // R followed by one frame reloads the scene, putting the rover back at the origin and the
        // counter at 0/3.
        Hold(keyboard[Key.R]);
        Run();
        Assert.Equal(Vector3.zero, Scenes.Rover.transform.position);
        Assert.Equal("0/3", Scenes.Counter.text);
    }

    [Fact]
    public void TheLogoShowsTheNextFrameEveryTenthOfASecond_WrappingRound()
    {
        LoadMenu();
        Image logo = Scenes.Menu.cutscenePlayer.menuRoot.GetComponentsInChildren<Image>()[0];
        GifPlayer gif = logo.GetComponent<GifPlayer>();

        // The expected order wraps from frame 2 back to 0.
        foreach (int next in new[] { 1, 2, 0, 1 })
        {
            Sprite shown = logo.sprite;
            int frames = 0;
            // Frames are counted until the sprite changes, up to 20. The timing is only checked
            // when there was a previous sprite, and 6 or 7 frames of 1/60 s is about 0.1 s.
            for (; frames < 20 && logo.sprite == shown; frames++)
                Run();
            Assert.Same(gif.frames[next], logo.sprite);
            if (shown != null) Assert.InRange(frames, 6, 7);
        }
    }
}

/*
 * Checks which of the three UI panels is shown and which character takes input in single-player
 * and two-pad play, and that the camera follows the rover, widens for the drone and settles into
 * an idle pose. Each test loads the Game scene through LoadGame, drives it with simulated keys,
 * pads or direct SwitchCharacter calls and 1/60 s frame steps, then asserts on components reached
 * through Scenes. ShownPanel is the shared check that exactly one panel is active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>Single and two-player modes with their panels, and the camera with PlayerBoundary.</summary>
public class ModeCameraTests : SceneTest
{
    static GameObject ShownPanel()
    {
        // Assert.Single fails the test when no panel or more than one panel is active, so shown[0]
        // is only read when there is exactly one element.
        GameObject[] shown = new[] { Scenes.Ui.multiplayerUI, Scenes.Ui.roverUI, Scenes.Ui.droneUI }.Where(p => p.activeSelf).ToArray();
        Assert.Single(shown);
        return shown[0];
    }

    [Fact]
    public void WithoutTwoPadsItIsSinglePlayer_TabAndSwitchCharacterFlipAndBackspaceFlipsTheMode()
    {
        // No pads are added, so the pad check inside LoadGame's ten frames leaves the game in
        // single-player with the rover in control.
        LoadGame();
        DroneController drone = Scenes.Drone.GetComponent<DroneController>();
        PlayerMovement rover = Scenes.Rover.GetComponent<PlayerMovement>();
        Assert.False(drone.isControlled);
        Assert.Same(Scenes.Ui.roverUI, ShownPanel());

        Hold(keyboard.tabKey);
        Assert.True(drone.isControlled);
        Assert.False(rover.enabled);
        Assert.Same(Scenes.Ui.droneUI, ShownPanel());

        // A false value leaves the drone in control; only the true value flips back to the rover.
        Scenes.Manager.SwitchCharacter(new InputValue(false));
        Assert.True(drone.isControlled);
        Scenes.Manager.SwitchCharacter(new InputValue(true));
        Assert.False(drone.isControlled);
        Assert.True(rover.enabled);
        Assert.Same(Scenes.Ui.roverUI, ShownPanel());

        // Backspace turns on two-player mode. The drone stays controlled with its own PlayerInput
        // enabled, and the multiplayer panel replaces the per-character panel.
        Hold(keyboard.backspaceKey);
        Assert.True(drone.isControlled);
        Assert.True(Scenes.Drone.GetComponent<PlayerInput>().enabled);
        Assert.Same(Scenes.Ui.multiplayerUI, ShownPanel());
        // In two-player mode neither Tab nor SwitchCharacter(true) takes control away: drone and
        // rover both stay active.
        Hold(keyboard.tabKey);
        Scenes.Manager.SwitchCharacter(new InputValue(true));
        Assert.True(drone.isControlled);
        Assert.True(rover.enabled);

        // A second Backspace returns to single-player with the rover in control and the drone's
        // PlayerInput disabled again.
        Hold(keyboard.backspaceKey);
        Assert.False(drone.isControlled);
        Assert.False(Scenes.Drone.GetComponent<PlayerInput>().enabled);
        Assert.Same(Scenes.Ui.roverUI, ShownPanel());
    }

    [Fact]
    public void TwoPadsMakeTwoPlayers_WithTheDroneActiveAtOnce()
    {
        // Both pads are added before LoadGame so that its pad check already sees two. The second
        // pad is the one this test shows driving the drone.
        InputSystem.AddDevice<Gamepad>();
        Gamepad dronePad = InputSystem.AddDevice<Gamepad>();
        LoadGame();

        Assert.True(Scenes.Drone.GetComponent<DroneController>().isControlled);
        Assert.True(Scenes.Drone.GetComponent<PlayerInput>().enabled);
        Assert.Same(Scenes.Ui.multiplayerUI, ShownPanel());

        // The stick is held fully right for 30 frames (0.5 s). The drone passing x = 2 while the
        // rover stays at the origin shows the pad reaches only the drone.
        dronePad.leftStick = new Vector2(1f, 0f);
        Run(30);
        Assert.True(Scenes.Drone.transform.position.x > 2f);
        Assert.Equal(Vector3.zero, Scenes.Rover.transform.position);
    }

    [Fact]
    public void CameraFollowsTheRover_WidensForTheDrone_GoesIdleAndComesBack()
    {
        LoadGame();
        CameraController controller = Scenes.MainCamera;
        Camera camera = controller.GetComponent<Camera>();
        Transform rover = Scenes.Rover.transform, drone = Scenes.Drone.transform;

        // SmoothDamp trails the moving rover by about a unit.
        Hold(keyboard.wKey, 120);
        // 120 frames is 2 s of driving forward.
        Assert.True(Vector3.Distance(rover.position + controller.followOffset, camera.transform.position) < 1.5f);
        // A gap under 0.05 between the camera's forward vector and the unit direction to the rover
        // means the camera is looking at the rover.
        Assert.True(Vector3.Distance(camera.transform.forward, (rover.position - camera.transform.position).normalized) < 0.05f);

        Hold(keyboard.tabKey);
        // The key is set directly rather than through Hold, so it stays down across the following
        // Run calls. After 300 frames (5 s) the field of view has widened past the idle 80 but not
        // beyond 119.
        keyboard.rightArrowKey.SetPressed(true);
        Run(300);
        Assert.InRange(camera.fieldOfView, 105f, 119f);

        // Past the edge at max FOV, PlayerBoundary holds the drone where it was last inside.
        for (int i = 0; i < 600 && !controller.AtMaxFOV(); i++)
            Run();
        // The loop gives up after 600 frames (10 s). This assert catches the case where maximum
        // FOV was never reached.
        Assert.True(controller.AtMaxFOV());
        float heldAt = drone.position.x;
        Run(30);
        // The arrow is still held, yet over 30 more frames x stays equal to two decimal places.
        Assert.Equal(heldAt, drone.position.x, 2);

        // Releasing the arrow and running 5 s lets the camera reach idle: within 0.01 of rover
        // plus idlePositionOffset, with FOV exactly 80.
        keyboard.rightArrowKey.SetPressed(false);
        Run(300);
        Assert.True(Vector3.Distance(rover.position + controller.idlePositionOffset, camera.transform.position) < 0.01f);
        Assert.Equal(80f, camera.fieldOfView);

        // Tab hands control back to the rover. Driving again returns the camera to the follow
        // offset and widens it above 80.
        Hold(keyboard.tabKey);
        Hold(keyboard.wKey, 120);
        Assert.True(Vector3.Distance(rover.position + controller.followOffset, camera.transform.position) < 1.5f);
        Assert.True(camera.fieldOfView > 80f);
    }
}

/*
 * Checks rover driving and drone flight in the Game scene by holding keys or pad sticks for a
 * counted number of 1/60 s frames, then checking position, facing, audio and animator parameters.
 * Distances follow from frame counts: about 60 frames of input move a character about 5 units. The
 * last test tracks the rover's wheel texture offset over time.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>Driving the rover and flying the drone in the example's Game scene.</summary>
public class RoverDroneTests : SceneTest
{
    [Fact]
    public void WasdDrivesTheRoverAtMaxSpeed_WithSoundAnimatorAndBrake()
    {
        LoadGame();
        GameObject rover = Scenes.Rover;
        PlayerMovement movement = rover.GetComponent<PlayerMovement>();

        // 60 frames is 1 s of D. An x between 4.8 and 5.01 means a top speed of about 5 units per
        // second, facing +x.
        Hold(keyboard.dKey, 60);
        Assert.InRange(rover.transform.position.x, 4.8f, 5.01f);
        Assert.True(Vector3.Distance(rover.transform.forward, new Vector3(1f, 0f, 0f)) < 0.01f);
        Assert.True(movement.wheelLoopAudio.isPlaying);
        Assert.InRange(movement.motorAudio.pitch, 1.3f, 1.4f);
        Assert.True(movement.prefabAnimator.GetBool("Driving"));
        Assert.True(movement.prefabAnimator.GetBool("Start"));
        Assert.False(movement.prefabAnimator.GetBool("Stop"));

        // Three frames after release the rover is in its stopped state, with a brake sound pitched
        // between 0.85 and 1.15.
        Run(3);
        Assert.False(movement.wheelLoopAudio.isPlaying);
        Assert.False(movement.prefabAnimator.GetBool("Driving"));
        Assert.True(movement.prefabAnimator.GetBool("Stop"));
        Assert.True(movement.brakeAudioSource.isPlaying);
        Assert.InRange(movement.brakeAudioSource.pitch, 0.85f, 1.15f);
    }

    [Fact]
    public void WithAPadTheLeftStickDrivesTheRover_NotTheKeys()
    {
        Gamepad pad = InputSystem.AddDevice<Gamepad>();
        LoadGame();
        Transform rover = Scenes.Rover.transform;

        // With a pad connected before loading, 30 frames of W leave the rover at the origin.
        Hold(keyboard.wKey, 30);
        Assert.Equal(Vector3.zero, rover.position);

        pad.leftStick = new Vector2(0f, 1f);
        Run(61);
        // The stick gives the same distance along z as the keys give along x.
        Assert.InRange(rover.position.z, 4.8f, 5.01f);
    }

    [Fact]
    public void SwitchedToActiveTheDroneFliesWithTheArrows_AndSwitchedBackItIsCarried()
    {
        LoadGame();
        DroneController drone = Scenes.Drone.GetComponent<DroneController>();
        Animator animator = drone.activeDrone.GetComponent<Animator>();

        Hold(keyboard.tabKey);
        Assert.False(drone.carriedDrone.activeSelf);
        Assert.True(drone.activeDrone.activeSelf);
        Assert.False(drone.rb.isKinematic);
        Assert.True(drone.motorAudio.isPlaying);
        // The arrow only appears one frame after the switch.
        Run();
        Assert.True(drone.droneArrow.activeSelf);

        Vector3 start = Scenes.Drone.transform.position;
        Hold(keyboard.upArrowKey, 61);
        // About 1 s of up arrow moves the drone about 5 units along z.
        Assert.InRange(Scenes.Drone.transform.position.z - start.z, 4.8f, 5.01f);
        Assert.True(drone.motorAudio.isPlaying);
        Assert.True(animator.GetBool("StartTrigger"));
        Assert.False(animator.GetBool("StopTrigger"));
        Run(3);
        Assert.True(animator.GetBool("StopTrigger"));

        Scenes.Rover.transform.position = new Vector3(2f, 0f, 2f);
        // Tab is held for two frames. Afterwards the drone object is at spawnPoint and the carried
        // copy at carryPoint, with physics and sound off.
        Hold(keyboard.tabKey, 2);
        Assert.True(drone.carriedDrone.activeSelf);
        Assert.False(drone.activeDrone.activeSelf);
        Assert.True(drone.rb.isKinematic);
        Assert.False(drone.motorAudio.isPlaying);
        Assert.False(drone.droneArrow.activeSelf);
        Assert.Equal(drone.spawnPoint.position, Scenes.Drone.transform.position);
        Assert.Equal(drone.carryPoint.position, drone.carriedDrone.transform.position);
    }

    [Fact]
    public void WheelOffsetAlternatesWhileDriving_AndResetsWhenInputEnds()
    {
        LoadGame();
        Material wheel = Scenes.Rover.GetComponent<WheelTextureOffset>().wheelMaterial;
        // Starting y is set to 0.25, so the asserts show that only x changes and that y survives
        // the reset.
        wheel.mainTextureOffset = new Vector2(0f, 0.25f);

        keyboard.wKey.SetPressed(true);
        // After 15 frames (0.25 s) x reads 0.35. It then alternates with -1.34 every 12 frames
        // (0.2 s) while W is held.
        Run(15);
        Assert.Equal(new Vector2(0.35f, 0.25f), wheel.mainTextureOffset);
        Run(12);
        Assert.Equal(new Vector2(-1.34f, 0.25f), wheel.mainTextureOffset);
        Run(12);
        Assert.Equal(0.35f, wheel.mainTextureOffset.x);
        // One frame after release, x returns to 0.
        keyboard.wKey.SetPressed(false);
        Run();
        Assert.Equal(new Vector2(0f, 0.25f), wheel.mainTextureOffset);
    }
}

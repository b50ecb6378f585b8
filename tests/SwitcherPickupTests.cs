/*
 * Checks CharacterSwitcher and ItemPickup. Each test adds a pad, builds its objects in Load's
 * callback, drives them with keyboard or pad buttons, and steps frames. The switcher test wires
 * rover and drone components by hand and checks what is enabled, placed and played on each flip.
 * The pickup test moves Rover- and Drone-tagged bodies in and out of the item's trigger and checks
 * the prompt and the held state.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>The character switcher and the item that only the rover picks up.</summary>
public class SwitcherPickupTests : SceneTest
{
    [Fact]
    public void TabOrTheFirstPadsRightTriggerFlipsBetweenRoverAndDrone()
    {
        // The pad is added before the scene loads so the switcher has a first pad to read.
        Gamepad pad = InputSystem.AddDevice<Gamepad>();
        CharacterSwitcher switcher = null;
        Load(() =>
        {
            switcher = new GameObject("Switcher").AddComponent<CharacterSwitcher>();
            switcher.roverMovement = new GameObject("Rover").AddComponent<PlayerMovement>();
            switcher.roverInput = switcher.roverMovement.gameObject.AddComponent<PlayerInput>();
            DroneController drone = switcher.droneController = new GameObject("Drone").AddComponent<DroneController>();
            switcher.droneInput = drone.gameObject.AddComponent<PlayerInput>();
            // The drone's input starts disabled, matching the rover being in control.
            switcher.droneInput.enabled = false;
            drone.activeDrone = new GameObject("DroneBody");
            drone.activeDrone.AddComponent<Animator>();
            drone.carriedDrone = new GameObject("CarriedDrone");
            drone.droneArrow = new GameObject("Arrow");
            switcher.droneSpawnPoint = new GameObject("Spawn").transform;
            switcher.droneSpawnPoint.position = new Vector3(5f, 2f, 0f);
            switcher.switchAudioSource = switcher.gameObject.AddComponent<AudioSource>();
        });
        DroneController droneController = switcher.droneController;

        // Tab and the right trigger are down in the same frame. Ending in the drone state shows
        // the two inputs did not cancel each other out.
        keyboard.tabKey.SetPressed(true);
        Hold(pad.rightTrigger);
        keyboard.tabKey.SetPressed(false);
        Run();
        Assert.False(switcher.roverMovement.enabled || switcher.roverInput.enabled);
        Assert.True(droneController.isControlled && droneController.activeDrone.activeSelf);
        // The active drone is moved to the spawn point at (5, 2, 0).
        Assert.Equal(new Vector3(5f, 2f, 0f), droneController.activeDrone.transform.position);
        Assert.True(switcher.droneInput.enabled);
        Assert.False(droneController.carriedDrone.activeSelf);
        Assert.True(droneController.droneArrow.activeSelf);
        Assert.True(switcher.switchAudioSource.isPlaying);
        // The switch sound plays with a pitch between 0.85 and 1.15.
        Assert.InRange(switcher.switchAudioSource.pitch, 0.85f, 1.15f);

        // A single Tab press reverses every change: rover components on, drone input and active
        // body off, carried drone shown, arrow hidden.
        Hold(keyboard.tabKey);
        Assert.True(switcher.roverMovement.enabled && switcher.roverInput.enabled);
        Assert.False(droneController.isControlled || droneController.activeDrone.activeSelf || switcher.droneInput.enabled);
        Assert.True(droneController.carriedDrone.activeSelf);
        Assert.False(droneController.droneArrow.activeSelf);
    }

    [Fact]
    public void OnlyTheRoverInsideCanPickTheItem_WhichStaysInTheHoldPoint()
    {
        Gamepad pad = InputSystem.AddDevice<Gamepad>();
        ItemPickup item = null;
        GameObject rover = null, drone = null;
        Load(() =>
        {
            // The item is a unit trigger at the origin. Rover and drone start outside it at z = 5
            // and z = -5.
            item = Trigger("Item", Vector3.one).AddComponent<ItemPickup>();
            item.gameObject.AddComponent<Rigidbody>();
            item.gameObject.AddComponent<Animator>();
            item.pickUpUI = new GameObject("Prompt");
            item.pickUpUI.SetActive(false);
            item.holdPoint = new GameObject("Hand").transform;
            item.holdPoint.position = new Vector3(0f, 1f, 9f);
            rover = Body("Rover", new Vector3(0f, 0f, 5f), "Rover");
            drone = Body("Drone", new Vector3(0f, 0f, -5f), "Drone");
        });

        // A Drone-tagged body inside shows no prompt, and E does not pick the item up.
        drone.transform.position = Vector3.zero;
        Run(2);
        Assert.False(item.pickUpUI.activeSelf);
        Hold(keyboard.eKey);
        Assert.False(item.pickedUp);

        // At z = 0.5 the rover's unit box overlaps the trigger and the prompt shows. Moving away
        // hides it again.
        rover.transform.position = new Vector3(0f, 0f, 0.5f);
        Run(2);
        Assert.True(item.pickUpUI.activeSelf);
        rover.transform.position = new Vector3(0f, 0f, 5f);
        Run(2);
        Assert.False(item.pickUpUI.activeSelf);

        rover.transform.position = new Vector3(0f, 0f, 0.5f);
        Run(2);
        // The pad's south button picks up the item while the rover is inside.
        Hold(pad.buttonSouth);
        Assert.True(item.pickedUp);
        Assert.False(item.pickUpUI.activeSelf);
        Assert.Same(item.holdPoint, item.transform.parent);
        Assert.Equal(item.holdPoint.position, item.transform.position);
        // The held item sits at the hold point at half scale, with its Animator off and its body
        // kinematic and not colliding.
        Assert.Equal(Vector3.one * 0.5f, item.transform.localScale);
        Assert.False(item.GetComponent<Animator>().enabled);
        Rigidbody body = item.GetComponent<Rigidbody>();
        Assert.True(body.isKinematic && !body.detectCollisions);
    }
}

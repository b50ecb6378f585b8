using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

/// <summary>Collecting, the magnet, the walls and the air push in the example's Game scene.</summary>
public class CollectPickupTests : SceneTest
{
    [Fact]
    public void RoverAndDroneCountEachCollectableOnce_UpToThree()
    {
        LoadGame();
        Transform rover = Scenes.Rover.transform;
        Assert.Equal("0/3", Scenes.Counter.text);

        // Placing the magnet at z = 3 on its own and running three frames must leave the count at
        // 0/3.
        Scenes.Magnet.transform.position = new Vector3(0f, 0f, 3f);
        Run(3);
        Assert.Equal("0/3", Scenes.Counter.text);

        // The carried drone enters each collectable together with the rover.
        DriveUntil(Key.W, () => rover.position.z > 3f);
        Assert.Equal("1/3", Scenes.Counter.text);
        DriveUntil(Key.W, () => rover.position.z > 5f);
        Assert.Equal("2/3", Scenes.Counter.text);
        // After ten more frames only one Collectable is left under the manager, so the two that
        // were counted have gone.
        Run(10);
        Assert.Single(CollectableManager.Instance.GetComponentsInChildren<Collectable>());

        // Tab is held first, and then the up arrow moves the drone until its z passes 7, which
        // brings the count to 3/3.
        Hold(keyboard.tabKey);
        DriveUntil(Key.UpArrow, () => Scenes.Drone.transform.position.z > 7f);
        Assert.Equal("3/3", Scenes.Counter.text);
        // A further AddCollectable beyond the total leaves the text at 3/3, so the count stops at
        // three.
        CollectableManager.Instance.AddCollectable();
        Assert.Equal("3/3", Scenes.Counter.text);

        // The CollectUI is built by hand, outside the scene, to check that UpdateUI writes the
        // bare number.
        CollectUI ui = new GameObject("CollectUI").AddComponent<CollectUI>();
        ui.collectText = ui.gameObject.AddComponent<TextMeshProUGUI>();
        ui.UpdateUI(2);
        Assert.Equal("2", ui.collectText.text);
    }

    [Fact]
    public void EPicksTheMagnetInRangeIntoTheHand_AndDropsItWhereItIs_NothingOutOfRange()
    {
        LoadGame();
        RoverPickup pickup = Scenes.Rover.GetComponent<RoverPickup>();
        GameObject magnet = Scenes.Magnet;

        // A single E press picks up the magnet. It ends up parented to the hand at zero local
        // offset, with a kinematic body and a trigger collider.
        Hold(keyboard.eKey);
        Assert.Same(magnet, pickup.GetHeldObject());
        Assert.Same(pickup.handEmpty, magnet.transform.parent);
        Assert.Equal(Vector3.zero, magnet.transform.localPosition);
        Assert.True(magnet.GetComponent<Rigidbody>().isKinematic);
        Assert.True(magnet.GetComponent<Collider>().isTrigger);

        DriveUntil(Key.W, () => Scenes.Rover.transform.position.z > 2f);
        Vector3 carried = magnet.transform.position;
        Hold(keyboard.eKey);
        Assert.False(pickup.IsHoldingObject());
        Assert.Null(magnet.transform.parent);
        // Dropping keeps the world position the magnet had while carried, to within 0.01, and
        // turns its body and collider back to non-kinematic and solid.
        Assert.True(Vector3.Distance(carried, magnet.transform.position) < 0.01f);
        Assert.False(magnet.GetComponent<Rigidbody>().isKinematic);
        Assert.False(magnet.GetComponent<Collider>().isTrigger);

        // After driving past z = 6, E picks up nothing.
        DriveUntil(Key.W, () => Scenes.Rover.transform.position.z > 6f);
        Hold(keyboard.eKey);
        Assert.False(pickup.IsHoldingObject());
    }

    [Fact]
    public void OnlyTheFirstPadsSouthButtonPicksUp_TheSecondPadsPushesAir()
    {
        // Both pads are added before LoadGame, so they are already connected when the scene is
        // built.
        Gamepad first = InputSystem.AddDevice<Gamepad>(), second = InputSystem.AddDevice<Gamepad>();
        LoadGame();
        RoverPickup pickup = Scenes.Rover.GetComponent<RoverPickup>();
        ParticleSystem air = Scenes.Drone.GetComponent<DroneAirPush>().airPushParticles;

        // The second pad's south button starts the air push but picks nothing up. After one more
        // plain frame the particles have stopped.
        Hold(second.buttonSouth);
        Assert.False(pickup.IsHoldingObject());
        Assert.True(air.isPlaying);
        Run();
        Assert.False(air.isPlaying);

        Hold(first.buttonSouth);
        Assert.True(pickup.IsHoldingObject());
        Assert.False(air.isPlaying);
    }

    [Fact]
    public void EnterPushesTaggedBodiesOnTheLayerOutward_WhileHeld()
    {
        LoadGame();
        DroneAirPush push = Scenes.Drone.GetComponent<DroneAirPush>();
        // The rock is on the magnet's layer but has no tag, and the crate has the Pickable tag but
        // its layer is left as Body makes it. Neither moves under the push.
        GameObject rock = Body("Rock", new Vector3(-1.5f, 0f, 1f));
        rock.layer = Scenes.MagnetLayer;
        GameObject crate = Body("Crate", new Vector3(-1.5f, 0f, -1f), "Pickable");
        Vector3 magnetStart = Scenes.Magnet.transform.position;

        Hold(keyboard[Key.Enter], 10);
        Assert.True(push.airPushParticles.isPlaying);
        Assert.True(push.airPushAudio.isPlaying);
        Vector3 away = Scenes.Magnet.transform.position - magnetStart;
        Assert.True(away.x > 0f && away.z > 0f);
        Assert.Equal(new Vector3(-1.5f, 0f, 1f), rock.transform.position);
        Assert.Equal(new Vector3(-1.5f, 0f, -1f), crate.transform.position);

        Run();
        Assert.False(push.airPushParticles.isPlaying);
        Assert.False(push.airPushAudio.isPlaying);
    }

    [Fact]
    public void AHeldPushGivesTheSameSpeedAtAnyFrameRate()
    {
        // Each pass covers a quarter second: 5 frames of 0.05 s, or 20 frames of 0.0125 s. The
        // engine's 0.02 s fixed step gives 12 physics steps in both passes (at 20 fps they fall as
        // 2, 3, 2, 3, 2), so the two speeds must agree to one decimal place.
        int[] fps = { 20, 80 };
        var speeds = new float[2];
        for (int i = 0; i < 2; i++)
        {
            LoadGame();
            keyboard[Key.Enter].SetPressed(true);
            for (int f = 0; f < fps[i] / 4; f++)
                Engine.Frame(1f / fps[i]);
            keyboard[Key.Enter].SetPressed(false);
            speeds[i] = Scenes.Magnet.GetComponent<Rigidbody>().velocity.magnitude;
        }
        Assert.Equal(speeds[0], speeds[1], 1);
    }

    [Fact]
    public void TheMagnetOpensTheMetalWall_AndTheDoorConsumesIt()
    {
        LoadGame();
        Transform rover = Scenes.Rover.transform;
        MetalWallOpener wall = Scenes.Wall;
        WallTrigger door = Scenes.Door;

        // Reaching the wall without the magnet leaves its collider on and its animator
        // untriggered.
        DriveUntil(Key.W, () => rover.position.z > 10f);
        Assert.True(wall.wallCollider.enabled);
        Assert.False(wall.wallAnimator.GetBool("OpenTrigger"));

        // The rover drives back behind z = 0 so that E can pick up the magnet before it returns.
        DriveUntil(Key.S, () => rover.position.z < 0f);
        Hold(keyboard.eKey);
        GameObject magnet = Scenes.Magnet;
        DriveUntil(Key.W, () => rover.position.z > 10f);
        Assert.False(wall.wallCollider.enabled);
        Assert.True(wall.wallAnimator.GetBool("OpenTrigger"));

        // The rover drives until the magnet's renderer is off. The door then has the open trigger
        // set, its audio and explosion playing, and the magnet within 0.25 of the explosion.
        DriveUntil(Key.W, () => !magnet.GetComponent<MeshRenderer>().enabled);
        Assert.True(door.wallAnimator.GetBool("OpenTrigger"));
        Assert.True(door.doorAudio.isPlaying);
        Assert.True(door.explosionParticle.isPlaying);
        Assert.True(Vector3.Distance(magnet.transform.position, door.explosionParticle.transform.position) < 0.25f);
        Assert.False(magnet.GetComponent<Collider>().enabled);
        Assert.True(door.wallCollider.enabled);

        // After 61 more frames the door's collider is off, the magnet reads as destroyed and the
        // rover's hand is empty.
        Run(61);
        Assert.False(door.wallCollider.enabled);
        Assert.True(magnet == null);
        Assert.False(Scenes.Rover.GetComponent<RoverPickup>().IsHoldingObject());
    }
}

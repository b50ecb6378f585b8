/*
 * Checks trigger zones and contact-driven objects. Each test builds a small scene in Load's
 * callback from the Trigger and Body helpers, then moves bodies by setting transform positions and
 * steps frames so the physics step reports enter and exit. The tests cover which bodies the knock
 * zones push, how a plug in PlugHole switches the drone push zone and its particles off and back
 * on, how BoxSafe stays solid after a Plug passes through, and how PushableObject is kinematic
 * only while a drone touches it.
 */
using UnityEngine;
using Xunit;

/// <summary>Knock zones, the plug puzzle and pushable objects, driven by the physics step.</summary>
public class PhysicsZoneTests : SceneTest
{
    /// <summary>
    /// Builds a body tagged Drone on the given layer, with a DroneController whose activeDrone is a
    /// separate object carrying an Animator.
    /// </summary>
    static DroneController Drone(string name, Vector3 position, int layer)
    {
        GameObject go = Body(name, position, "Drone");
        go.layer = layer;
        DroneController drone = go.AddComponent<DroneController>();
        drone.activeDrone = new GameObject(name + "Body");
        drone.activeDrone.AddComponent<Animator>();
        return drone;
    }

    [Fact]
    public void DroneKnockPushesOnlyAControlledDroneOnTheDroneLayer_UniversalKnockAnyBody()
    {
        DroneController controlled = null, uncontrolled = null, otherLayer = null;
        GameObject body = null;
        Load(() =>
        {
            // droneLayer is a bit mask: 1 << 9 = 512 selects only layer 9. That matches Controlled
            // and Uncontrolled but not OtherLayer, which sits on layer 0. The 10-wide zone at the
            // origin spans x from -5 to 5, covering the drones at x -3, 0 and 3.
            Trigger("KnockZone", new Vector3(10f, 1f, 1f)).AddComponent<DroneKnock>().droneLayer = 1 << 9;
            GameObject universal = Trigger("UniversalKnock", Vector3.one);
            // At x = 20 the universal zone holds only the crate, which also sits at x = 20.
            universal.transform.position = new Vector3(20f, 0f, 0f);
            universal.AddComponent<UniversalKnock>();
            // Every body starts at z = -5, outside both zones, which are one unit deep around z =
            // 0.
            controlled = Drone("Controlled", new Vector3(-3f, 0f, -5f), 9);
            uncontrolled = Drone("Uncontrolled", new Vector3(0f, 0f, -5f), 9);
            otherLayer = Drone("OtherLayer", new Vector3(3f, 0f, -5f), 0);
            body = Body("Crate", new Vector3(20f, 0f, -5f));
        });
        // Only Controlled and OtherLayer are switched to active. Each of the three drones
        // therefore differs in control, in layer, or in both.
        controlled.SwitchToActive();
        otherLayer.SwitchToActive();
        Run();

        // Shifting all four bodies by +5 in z puts each at z = 0, inside its zone, in the same
        // frame.
        foreach (GameObject go in new[] { controlled.gameObject, uncontrolled.gameObject, otherLayer.gameObject, body })
            go.transform.position += new Vector3(0f, 0f, 5f);
        Run(2);

        // A pushed body gets an upward velocity of 10, to three decimals. Zero velocity on
        // Uncontrolled (right layer, not controlled) and on OtherLayer (controlled, wrong layer)
        // shows both conditions are needed.
        Assert.Equal(10f, controlled.rb.velocity.y, 3);
        Assert.Equal(Vector3.zero, uncontrolled.rb.velocity);
        Assert.Equal(Vector3.zero, otherLayer.rb.velocity);
        Assert.Equal(10f, body.GetComponent<Rigidbody>().velocity.y, 3);
    }

    [Fact]
    public void PlugInTheHoleSwitchesTheDroneZoneOff_AndLeavingRestoresIt()
    {
        GameObject pushZone = null, plug = null;
        DroneKnock knock = null;
        ParticleSystem p1 = null, p2 = null;
        Load(() =>
        {
            PlugHole hole = Trigger("PlugHole", Vector3.one).AddComponent<PlugHole>();
            pushZone = new GameObject("DronePushZone");
            knock = pushZone.AddComponent<DroneKnock>();
            p1 = new GameObject("Wind1").AddComponent<ParticleSystem>();
            p2 = new GameObject("Wind2").AddComponent<ParticleSystem>();
            // The particles are started here so the test can see the plug stop them.
            p1.Play();
            p2.Play();
            hole.dronePushZone = pushZone;
            hole.droneKnockScript = knock;
            hole.particle1 = p1;
            hole.particle2 = p2;
            plug = Body("Plug", new Vector3(0f, 0f, 5f), "Plug");
        });
        Run();

        // The plug starts at z = 5, outside the unit hole. Moving it to the origin enters the
        // hole, and two frames later the zone, the knock script and both particle systems are off.
        plug.transform.position = Vector3.zero;
        Run(2);
        Assert.False(pushZone.activeSelf);
        Assert.False(knock.enabled);
        Assert.False(p1.isPlaying || p2.isPlaying);

        // Moving the plug out again restores all three.
        plug.transform.position = new Vector3(0f, 0f, 5f);
        Run(2);
        Assert.True(pushZone.activeSelf);
        Assert.True(knock.enabled);
        Assert.True(p1.isPlaying && p2.isPlaying);
    }

    [Fact]
    public void BoxSafeTurnsSolidForGoodWhenAPlugEnters_NotForOtherTags()
    {
        BoxCollider box = null;
        MeshCollider mesh = null;
        GameObject plug = null, crate = null;
        Load(() =>
        {
            var safe = new GameObject("BoxSafe");
            box = safe.AddComponent<BoxCollider>();
            mesh = safe.AddComponent<MeshCollider>();
            safe.AddComponent<BoxSafe>().meshColliderToEnable = mesh;
            plug = Body("Plug", new Vector3(0f, 0f, 5f), "Plug");
            crate = Body("Crate", new Vector3(0f, 0f, -5f));
        });
        Run();
        // This is the starting state after one frame: a trigger box with the mesh collider off.
        Assert.True(box.isTrigger);
        Assert.False(mesh.enabled);

        // An untagged crate entering leaves the box a trigger.
        crate.transform.position = Vector3.zero;
        Run(2);
        Assert.True(box.isTrigger);

        plug.transform.position = Vector3.zero;
        Run(2);
        // The plug enters and then leaves, yet the box stays solid and the mesh collider stays on,
        // so the change outlasts the contact.
        plug.transform.position = new Vector3(0f, 0f, 5f);
        Run(2);
        Assert.False(box.isTrigger);
        Assert.True(mesh.enabled);
    }

    [Fact]
    public void PushableIsKinematicOnlyWhileADroneTouchesIt()
    {
        Rigidbody pushable = null;
        GameObject drone = null, crate = null;
        Load(() =>
        {
            GameObject box = Body("Pushable", Vector3.zero);
            box.AddComponent<PushableObject>();
            pushable = box.GetComponent<Rigidbody>();
            drone = Body("Drone", new Vector3(0f, 0f, 5f), "Drone");
            crate = Body("Crate", new Vector3(0f, 0f, -5f));
        });

        // Unit boxes at x 0 and 0.5 overlap, so the untagged crate touches the pushable without
        // making it kinematic.
        crate.transform.position = new Vector3(0.5f, 0f, 0f);
        Run(2);
        Assert.False(pushable.isKinematic);

        // A Drone-tagged body overlapping from the other side makes the pushable kinematic, and
        // moving it back to z = 5 undoes that.
        drone.transform.position = new Vector3(-0.5f, 0f, 0f);
        Run(2);
        Assert.True(pushable.isKinematic);

        drone.transform.position = new Vector3(0f, 0f, 5f);
        Run(2);
        Assert.False(pushable.isKinematic);
    }
}

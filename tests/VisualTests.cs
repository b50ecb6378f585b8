/*
 * Unity component tests, some of which build scenes with the inherited Load helper and step frames
 * with Run while holding keys on the shared keyboard, and others that call component methods
 * directly. Each test builds its own objects, then checks material texture scale and offset, error
 * log text, particle play state, transform directions, renderer enabling and the cubes recorded by
 * Gizmos.
 */
using UnityEngine;
using Xunit;

/// <summary>Faces, texture animation, the trail, facing helpers, hiding and gizmos.</summary>
public class VisualTests : SceneTest
{
    /// <summary>
    /// Tagged MainCamera so lookups of the main camera find it; it is placed and aimed before the
    /// Camera component is added.
    /// </summary>
    static Camera MainCamera(Vector3 position, Vector3 lookAt)
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = position;
        go.transform.LookAt(lookAt);
        return go.AddComponent<Camera>();
    }

    [Fact]
    public void FacesAndEyesSetTilingAndOffsetOnTheirMaterialSlotOnly_ErrorsChangeNothing()
    {
        // Both renderers receive this one array, so the later checks can prove each controller
        // writes only its own slot and that the original materials stay untouched.
        var shared = new Material[] { new Material(), new Material() };
        var face = new GameObject("Drone").AddComponent<DroneFaceController>();
        face.targetRenderer = face.gameObject.AddComponent<MeshRenderer>();
        face.targetRenderer.materials = shared;
        // Slot 1 is the face's target; the eyes keep their default index, which the assertions
        // expect to be slot 0.
        face.materialIndex = 1;
        face.happy = new DroneFaceController.FaceSettings { tiling = new Vector2(0.25f, 0.5f), offset = new Vector2(0.75f, 0.5f) };
        var eyes = new GameObject("Rover").AddComponent<RoverEyesController>();
        eyes.targetRenderer = eyes.gameObject.AddComponent<MeshRenderer>();
        eyes.targetRenderer.materials = shared;
        eyes.tired = new RoverEyesController.EyeSettings { tiling = new Vector2(0.5f, 1f), offset = new Vector2(0.5f, 0f) };

        face.FaceHappy();
        eyes.EyesTired();
        Material[] faceMats = face.targetRenderer.materials, eyeMats = eyes.targetRenderer.materials;
        Assert.Equal(new Vector2(0.25f, 0.5f), faceMats[1].GetTextureScale("_BaseMap"));
        Assert.Equal(new Vector2(0.75f, 0.5f), faceMats[1].GetTextureOffset("_BaseMap"));
        Assert.Equal(Vector2.one, faceMats[0].GetTextureScale("_BaseMap"));
        // The face writes _BaseMap and the eyes write _MainTex, so slot 0 of the face renderer
        // keeps a unit scale and a zero offset while the eye renderer's slot 0 is shifted.
        Assert.Equal(new Vector2(0.5f, 0f), eyeMats[0].GetTextureOffset("_MainTex"));
        Assert.Equal(Vector2.zero, faceMats[0].GetTextureOffset("_MainTex"));
        Assert.Equal(Vector2.zero, shared[0].GetTextureOffset("_MainTex"));

        // Index 2 equals the count of 2, so it is out of range; with a null renderer the eyes have
        // nothing to write. Both calls must only log, leaving the earlier happy offset in place.
        face.materialIndex = 2;
        eyes.targetRenderer = null;
        Assert.Contains("Error: Material index out of range! Count: 2", Logged(face.FaceSleep));
        Assert.Contains("Error: Renderer not assigned!", Logged(eyes.EyesNormal));
        Assert.Equal(new Vector2(0.75f, 0.5f), face.targetRenderer.materials[1].GetTextureOffset("_BaseMap"));
    }

    [Fact]
    public void RotorCyclesItsOffsetEveryFrameDelay_TrailFollowsMoveInput()
    {
        RotorOffsetAnimator rotor = null;
        RoverTrailParticles trail = null;
        Load(() =>
        {
            rotor = new GameObject("Rotor").AddComponent<RotorOffsetAnimator>();
            rotor.rotorMaterial = new Material();
            PlayerMovement movement = new GameObject("Rover").AddComponent<PlayerMovement>();
            trail = movement.gameObject.AddComponent<RoverTrailParticles>();
            trail.playerMovement = movement;
            trail.trailParticles = trail.gameObject.AddComponent<ParticleSystem>();
        });

        // The first frame shows offset 0, and every 6 frames it steps by 0.3: 0, 0.3, 0.6, then
        // back to 0 instead of 0.9.
        Run();
        foreach (float x in new[] { 0f, 0.3f, 0.6f, 0f })
        {
            Assert.Equal(new Vector2(x, 0f), rotor.rotorMaterial.mainTextureOffset);
            Run(6);
        }

        // Holding A for one frame must start the trail, and releasing it must stop the trail on
        // the next frame.
        keyboard.aKey.SetPressed(true);
        Run();
        Assert.True(trail.trailParticles.isPlaying);
        keyboard.aKey.SetPressed(false);
        Run();
        Assert.False(trail.trailParticles.isPlaying);
    }

    [Fact]
    public void FacingHelpersTurnAndFollow()
    {
        Camera camera = null;
        Transform billboard = null, looker = null, spinner = null, follower = null, target = null;
        Load(() =>
        {
            camera = MainCamera(new Vector3(0f, 5f, -10f), Vector3.zero);
            billboard = new GameObject("Billboard").AddComponent<BillboardY>().transform;
            looker = new GameObject("Label").AddComponent<LookAtCamera>().transform;
            spinner = new GameObject("Fan").AddComponent<SimpleRotateY>().transform;
            SmoothFollowVisual follow = new GameObject("Visual").AddComponent<SmoothFollowVisual>();
            follower = follow.transform;
            target = follow.target = new GameObject("Body").transform;
            target.position = new Vector3(10f, 0f, 0f);
            target.rotation = Quaternion.Euler(0f, 90f, 0f);
        });

        // After one frame the follower sits between the origin and the target at x = 10, so it
        // eases toward the target rather than snapping.
        Run();
        Assert.True(follower.position.x > 0.1f && follower.position.x < 9f);
        Run(59);
        // The camera is at height 5, yet the billboard's forward is flat (0, 0, -1), so it turns
        // only about Y. The label copies the camera's forward including its downward tilt, and the
        // fan ends facing +X.
        Assert.True(Vector3.Distance(new Vector3(0f, 0f, -1f), billboard.forward) < 0.001f);
        Assert.True(Vector3.Distance(camera.transform.forward, looker.forward) < 0.001f);
        Assert.True(Vector3.Distance(new Vector3(1f, 0f, 0f), spinner.forward) < 0.01f);
        Assert.True(Vector3.Distance(target.position, follower.position) < 0.01f);
        Assert.True(Vector3.Distance(target.forward, follower.forward) < 0.01f);
    }

    [Fact]
    public void RendererIsOffOnlyWhileOutsideTheMainCamerasView()
    {
        Renderer renderer = null;
        Load(() =>
        {
            MainCamera(Vector3.zero, new Vector3(0f, 0f, 1f));
            renderer = new GameObject("Prop").AddComponent<MeshRenderer>();
            renderer.gameObject.AddComponent<HideIfNotVisible>();
            renderer.transform.position = new Vector3(0f, 0f, 10f);
        });

        // The camera sits at the origin looking along +Z, so z = 10 straight ahead is in view and
        // x = 30 at that depth is not. The renderer turns back on at x = 5, so the check keeps
        // running while the renderer is off.
        Run();
        Assert.True(renderer.enabled);
        renderer.transform.position = new Vector3(30f, 0f, 10f);
        Run();
        Assert.False(renderer.enabled);
        renderer.transform.position = new Vector3(5f, 0f, 10f);
        Run();
        Assert.True(renderer.enabled);
    }

    [Fact]
    public void BarrierGizmoDrawsItsBoxColliderInTheObjectsMatrix_OtherCollidersNothing()
    {
        var barrier = new GameObject("Barrier");
        barrier.transform.position = new Vector3(1f, 2f, 3f);
        barrier.transform.localScale = new Vector3(2f, 1f, 1f);
        BoxCollider box = barrier.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.5f, 0f);
        box.size = new Vector3(4f, 1f, 0.2f);
        BarrierGizmo gizmo = barrier.AddComponent<BarrierGizmo>();
        var other = new GameObject("Other");
        other.AddComponent<MeshCollider>();
        other.AddComponent<BarrierGizmo>();
        // Clearing the recorded cubes means the single assertion counts only the draws made below.
        Gizmos.cubes.Clear();

        barrier.SendMessage("OnDrawGizmos");
        other.SendMessage("OnDrawGizmos");
        // The one cube uses the object's local-to-world matrix with the collider's local center
        // and size, not world-space bounds. The MeshCollider object adds no cube.
        Assert.Equal((gizmo.gizmoColor, barrier.transform.localToWorldMatrix, box.center, box.size), Assert.Single(Gizmos.cubes));
    }
}

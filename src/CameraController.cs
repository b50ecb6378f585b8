/*
 * Follows the first player with a smoothed offset and widens the field of view as the second
 * player nears the viewport edge. When neither player has moved more than a threshold for
 * idleDelay seconds, a coroutine blends the camera to a fixed idle view around player1, and later
 * movement blends it back. Movement is measured against positions saved at the end of each
 * LateUpdate. AtMaxFOV reports the zoom state to other components.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour
{
    [Header("Players")]
    public Transform player1;
    public Transform player2;

    [Header("Follow Settings")]
    public Vector3 followOffset = new Vector3(0f, 10f, -10f);
    public float followSmooth = 5f;

    [Header("FOV / Zoom")]
    public float baseFOV = 90f;
    public float maxFOV = 120f;
    [Range(0f, 1f)] public float zoomStartEdge = 0.10f;
    [Range(0f, 0.5f)] public float viewportMargin = 0.03f;
    public float fovSmooth = 4f;

    [Header("Idle Camera Settings")]
    public float idleDelay = 3f;
    public Vector3 idlePositionOffset = new Vector3(0f, 15f, -15f);
    public Vector3 idleLookAtOffset = Vector3.zero;
    public float idleFOV = 80f;
    public float idleTransitionIn = 2f;
    public float idleTransitionOut = 1f;
    public float movementThreshold = 0.01f;

    // intern
    Camera cam;
    /// <summary>
    /// Last FOV set by AdjustFOV and read by AtMaxFOV; the idle blend coroutine changes the camera
    /// FOV but not this field.
    /// </summary>
    float currentFov;
    Vector3 prevPlayer1Pos;
    Vector3 prevPlayer2Pos;

    /// <summary>
    /// Follow offset and rotation as they were in Awake, used as the target when blending out of
    /// idle.
    /// </summary>
    Vector3 startFollowOffset;
    Quaternion startFollowRotation;

    bool isIdle;
    float idleTimer;
    /// <summary>
    /// SmoothDamp velocity state, which must persist between frames for the damping to stay
    /// continuous.
    /// </summary>
    Vector3 followVelocity;

    void Awake()
    {
        cam = GetComponent<Camera>();
        currentFov = baseFOV;
        cam.fieldOfView = currentFov;

        if (player1 != null) prevPlayer1Pos = player1.position;
        if (player2 != null) prevPlayer2Pos = player2.position;

        startFollowOffset = followOffset;
        startFollowRotation = transform.rotation;
    }

    void LateUpdate()
    {
        // Both players are required; without them the camera stays put and the saved previous
        // positions are not refreshed.
        if (player1 == null || player2 == null) return;

        if (PlayerIsMoving())
        {
            idleTimer = 0f;
            if (isIdle)
            {
                StopAllCoroutines();
                // On leaving idle, blends back to player1 plus the follow offset and rotation captured
                // in Awake. FollowPlayers keeps running in the same frames, so the coroutine and
                // SmoothDamp both write the transform until the blend ends.
                StartCoroutine(DoOverride(startFollowOffset, startFollowRotation, baseFOV, idleTransitionOut));
                isIdle = false;
            }

            FollowPlayers();
            AdjustFOV();
        }
        else
        {
            idleTimer += Time.deltaTime;
            // Idle starts only once, when the timer first reaches idleDelay, because isIdle keeps
            // it from restarting on every later still frame.
            if (!isIdle && idleTimer >= idleDelay)
            {
                StopAllCoroutines();
                Vector3 pos = player1.position + idlePositionOffset;
                // The idle rotation is fixed from player1's position at this moment, while the
                // coroutine keeps recomputing only the position.
                Quaternion rot = Quaternion.LookRotation((player1.position + idleLookAtOffset) - pos);
                StartCoroutine(DoOverride(idlePositionOffset, rot, idleFOV, idleTransitionIn));
                isIdle = true;
            }
        }

        // Saved after all checks so the next frame measures the displacement of exactly one frame.
        if (player1 != null) prevPlayer1Pos = player1.position;
        if (player2 != null) prevPlayer2Pos = player2.position;
    }

    bool PlayerIsMoving()
    {
        float d1 = (player1 != null) ? Vector3.Distance(player1.position, prevPlayer1Pos) : 0f;
        float d2 = (player2 != null) ? Vector3.Distance(player2.position, prevPlayer2Pos) : 0f;
        // The threshold applies per frame rather than per second, so a given speed yields smaller
        // distances at higher frame rates; for example, 0.01 at 60 fps is about 0.6 units per
        // second.
        return (d1 > movementThreshold) || (d2 > movementThreshold);
    }

    void FollowPlayers()
    {
        Vector3 target = player1.position + followOffset;
        // The smooth time is the reciprocal of followSmooth, so 5 gives 0.2 seconds.
        transform.position = Vector3.SmoothDamp(transform.position, target, ref followVelocity, 1f / followSmooth);

        // Měkké natočení k ROVER
        Quaternion targetRot = Quaternion.LookRotation(player1.position - transform.position);
        // A Slerp factor of deltaTime times 10 covers about a sixth of the remaining angle per
        // frame at 60 fps.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * 10f);
    }

    void AdjustFOV()
    {
        // spočti, jak blízko HOVER k okraji 
        Vector3 vp = cam.WorldToViewportPoint(player2.position);
        // Distance to the nearer horizontal edge measured inside the margin; it turns negative
        // once the player is beyond the margin.
        float dx = Mathf.Min(vp.x - viewportMargin, 1f - viewportMargin - vp.x);
        float dy = Mathf.Min(vp.y - viewportMargin, 1f - viewportMargin - vp.y);
        // Maps the distance to 0 at the centre and 1 at the margin or beyond. With margin 0.03, x
        // 0.5 gives 0.47 / 0.47 = 1 and a factor of 0, while x 0.03 gives a distance of 0 and a
        // factor of 1.
        dx = Mathf.Clamp01(1f - dx / (0.5f - viewportMargin));
        dy = Mathf.Clamp01(1f - dy / (0.5f - viewportMargin));

        float edgeFactor = Mathf.Max(dx, dy); // 0 uprostředu ... 1 u okraje/za okrajem
        // Zoom begins only above zoomStartEdge. With 0.10, an edge factor of 0.55 gives t 0.5, and
        // with the defaults a target FOV of 105, halfway between 90 and 120.
        float t = Mathf.InverseLerp(zoomStartEdge, 1f, edgeFactor);
        float targetFov = Mathf.Lerp(baseFOV, maxFOV, t);

        // Starts from the FOV shown, so a blend out of idle is not overwritten. Lerp by deltaTime
        // only approaches the target, so currentFov comes close to maxFOV but AtMaxFOV, which uses
        // Approximately, may be true only after many frames.
        currentFov = Mathf.Lerp(cam.fieldOfView, targetFov, Time.deltaTime * fovSmooth);
        cam.fieldOfView = currentFov;
    }

    /// <summary>
    /// Blends position, rotation and FOV from their current values to targets relative to player1
    /// over transitionTime seconds.
    /// </summary>
    IEnumerator DoOverride(Vector3 offset, Quaternion rot, float fov, float transitionTime)
    {
        float t = 0f;
        Vector3 startPos = transform.position;
        Quaternion startRot = transform.rotation;
        float startFov = cam.fieldOfView;

        while (t < 1f)
        {
            // Advances by the elapsed fraction of transitionTime; the floor avoids division by
            // zero, so a zero time finishes in one frame.
            t += Time.deltaTime / Mathf.Max(0.0001f, transitionTime);
            // The target position is recomputed from player1 every step so the blend tracks a
            // moving player, while the rotation and FOV targets stay fixed.
            transform.position = Vector3.Lerp(startPos, player1.position + offset, t);
            transform.rotation = Quaternion.Slerp(startRot, rot, t);
            cam.fieldOfView = Mathf.Lerp(startFov, fov, t);
            yield return null;
        }

        // Runs one frame after the last blend step, pinning the camera to player1's position at
        // that time.
        transform.position = player1.position + offset;
        transform.rotation = rot;
        cam.fieldOfView = fov;
    }

    // Pro PlayerBoundary – je Hover „u okraje za FOV“?
    public bool AtMaxFOV() => Mathf.Approximately(currentFov, maxFOV);
}

/*
 * Moves and animates the player drone, which exists as two objects: an active drone flown with the
 * arrow keys or a gamepad stick, and a carried drone that rides on carryPoint while the drone is
 * not controlled. isControlled is the shared switch. SwitchToActive and SwitchToCarried set it
 * along with object visibility and Rigidbody kinematics. Update then pins the uncontrolled body to
 * spawnPoint and the carried model to carryPoint. FixedUpdate moves the Rigidbody and steps the
 * animator state machine only while the drone is controlled.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Rigidbody))]
public class DroneController : MonoBehaviour
{
    [Header("Drone Parts")]
    public GameObject activeDrone;
    public GameObject carriedDrone;
    public Transform carryPoint;
    public Transform spawnPoint;
    public GameObject droneArrow;
    public Rigidbody rb;

    [Header("Animator")]
    public Animator droneAnimator;

    [Header("Movement")]
    public float speed = 5f;

    [Header("Audio")]
    public AudioSource motorAudio;
    public float minPitch = 0.8f;
    public float maxPitch = 1.4f;
    public float pitchLerpSpeed = 4f;

    [HideInInspector]
    public bool isControlled = false;
    private Vector2 moveInput;

    // UP/DOWN logic
    enum State { Idle, Starting, Flying, Stopping }
    private State state = State.Idle;

    void Awake()
    {
        if (droneAnimator == null && activeDrone != null)
            droneAnimator = activeDrone.GetComponent<Animator>();

        if (rb == null)
            rb = GetComponent<Rigidbody>();

        // An uncontrolled drone is kinematic, so forces and collisions do not move it while Update
        // pins it to spawnPoint.
        rb.isKinematic = !isControlled;

        if (motorAudio != null)
        {
            motorAudio.loop = true;
            motorAudio.playOnAwake = false;
            motorAudio.Stop();
        }
    }

    void Update()
    {
        // Fallback for keyboard input when controlled
        if (isControlled && Gamepad.all.Count == 0 && Keyboard.current != null)
        {
            float h = (Keyboard.current.rightArrowKey.isPressed ? 1 : 0) - (Keyboard.current.leftArrowKey.isPressed ? 1 : 0);
            float v = (Keyboard.current.upArrowKey.isPressed ? 1 : 0) - (Keyboard.current.downArrowKey.isPressed ? 1 : 0);
            // Normalizing keeps diagonals at length 1. For example, right plus up gives (1,1),
            // which becomes about (0.71,0.71), so diagonal speed matches straight speed.
            moveInput = new Vector2(h, v).normalized;
        }

        UpdateVisuals();

        UpdateAudio();

        if (!isControlled && spawnPoint != null)
        {
            transform.position = spawnPoint.position;
            transform.rotation = spawnPoint.rotation;
        }
    }

    /// <summary>
    /// Takes the stick value as moveInput, but only while the drone is controlled and a gamepad is
    /// connected, mirroring the keyboard fallback in Update.
    /// </summary>
    public void OnMove(InputValue value)
    {
        if (!isControlled)
            return;

        // Only handle input when a gamepad is connected
        if (Gamepad.all.Count > 0)
        {
            moveInput = value.Get<Vector2>();
        }
    }

    void FixedUpdate()
    {
        if (!isControlled)
            return;

        // Input Y maps to world Z, so the drone moves on the horizontal plane at speed units per
        // second.
        Vector3 move = new Vector3(moveInput.x, 0, moveInput.y);
        rb.MovePosition(rb.position + move * speed * Time.fixedDeltaTime);
        // The threshold skips rotation for near-zero input, where a zero vector gives LookRotation
        // no direction to face.
        if (move.sqrMagnitude > 0.001f)
            rb.rotation = Quaternion.LookRotation(move);

        // Animator logika
        UpdateStateMachine();
    }

    void UpdateStateMachine()
    {
        bool isMoving = moveInput.magnitude > 0.01f;
        // Layer 0 is the base layer. A normalizedTime of 1 or more means the named clip has played
        // through once.
        AnimatorStateInfo stateInfo = droneAnimator.GetCurrentAnimatorStateInfo(0);

        switch (state)
        {
            case State.Idle:
                if (isMoving)
                {
                    droneAnimator.SetTrigger("StartTrigger");
                    state = State.Starting;
                }
                break;

            case State.Starting:
                // Starting waits for the Start clip to finish before switching to Flying.
                // Releasing input before then goes straight to Stopping.
                if (stateInfo.IsName("Start") && stateInfo.normalizedTime >= 1f)
                    state = State.Flying;

                if (!isMoving)
                {
                    droneAnimator.SetTrigger("StopTrigger");
                    state = State.Stopping;
                }
                break;

            case State.Flying:
                if (!isMoving)
                {
                    droneAnimator.SetTrigger("StopTrigger");
                    state = State.Stopping;
                }
                break;

            case State.Stopping:
                // Stopping returns to Idle after the Stop clip finishes, but new input restarts
                // the drone through StartTrigger at once.
                if (stateInfo.IsName("Stop") && stateInfo.normalizedTime >= 1f)
                    state = State.Idle;

                if (isMoving)
                {
                    droneAnimator.SetTrigger("StartTrigger");
                    state = State.Starting;
                }
                break;
        }
    }

    void UpdateVisuals()
    {
        if (!isControlled && carriedDrone != null && carryPoint != null)
        {
            carriedDrone.transform.position = carryPoint.position;
            carriedDrone.transform.rotation = carryPoint.rotation;
        }

        if (droneArrow != null)
            droneArrow.SetActive(isControlled);
    }

    void UpdateAudio()
    {
        if (motorAudio == null)
            return;

        if (isControlled && moveInput.magnitude > 0.01f)
        {
            if (!motorAudio.isPlaying)
                motorAudio.Play();

            // The pitch target scales with stick deflection. With the defaults 0.8 and 1.4, half
            // deflection gives 1.1, and the current pitch eases toward it at a rate set by
            // pitchLerpSpeed.
            float targetPitch = Mathf.Lerp(minPitch, maxPitch, moveInput.magnitude);
            motorAudio.pitch = Mathf.Lerp(motorAudio.pitch, targetPitch, Time.deltaTime * pitchLerpSpeed);
        }
        else
        {
            if (motorAudio.isPlaying)
                motorAudio.Stop();
        }
    }

    public void SwitchToActive()
    {
        if (carriedDrone != null)
            carriedDrone.SetActive(false);

        if (activeDrone != null)
            activeDrone.SetActive(true);

        if (rb != null)
            rb.isKinematic = false;

        isControlled = true;

        if (motorAudio != null)
            motorAudio.Play();

        // The animator is fetched again from activeDrone on each activation, and the state is
        // reset to Idle so the state machine begins from rest.
        if (activeDrone != null)
            droneAnimator = activeDrone.GetComponent<Animator>();

        state = State.Idle;
    }

    public void SwitchToCarried()
    {
        if (activeDrone != null)
            activeDrone.SetActive(false);

        if (carriedDrone != null)
            carriedDrone.SetActive(true);

        if (rb != null)
            rb.isKinematic = true;

        // The root moves to carryPoint here, but while the drone is uncontrolled, Update then pins
        // it to spawnPoint every frame if spawnPoint is set.
        if (carryPoint != null)
        {
            transform.position = carryPoint.position;
            transform.rotation = carryPoint.rotation;
        }

        isControlled = false;

        if (motorAudio != null)
            motorAudio.Stop();

        state = State.Idle;
    }
}

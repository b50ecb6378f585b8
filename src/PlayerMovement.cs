/*
 * Moves a Rigidbody vehicle from keyboard or gamepad input and drives its audio, animation and
 * trail particles from that same input on each physics step. Update builds moveInput from WASD
 * only when no gamepad is connected. OnMove, the Input System message, writes it only when a
 * gamepad exists, so the two sources never overwrite each other. FixedUpdate moves and turns the
 * body with MovePosition and MoveRotation. It then derives a speed ratio from the commanded
 * velocity and compares it with the previous step's value to detect sharp drops, which play a
 * brake sound under a cooldown.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMovement : MonoBehaviour
{
    [Header("Animator")]
    public Animator prefabAnimator; // Assign Animator

    [Header("Movement Settings")]
    public float maxSpeed = 5f;

    [Header("Audio")]
    public AudioSource wheelLoopAudio;
    public AudioSource motorAudio;

    public float motorMinPitch = 0.8f;
    public float motorMaxPitch = 1.4f;
    public float motorPitchLerpSpeed = 4f;

    public float brakePitchReduction = 0.9f;
    public float brakeSpeedDropThreshold = 0.2f;

    [Header("Brake Sound")]
    public AudioSource brakeAudioSource;
    [Header("Brake Sound Settings")]
    public float brakeSoundCooldown = 0.5f;
    public float brakePitchRandomRange = 0.15f;
    private float brakeSoundTimer = 0f;

    [Header("Particles")]
    public ParticleSystem trailParticles;

    private Rigidbody rb;
    private Vector2 moveInput;
    private Vector3 lastVelocity;
    private bool wasMoving;

    // Public property to access MoveInput
    public Vector2 MoveInput => moveInput;

    // Target rotation for smooth turning
    private Quaternion targetRotation;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        lastVelocity = Vector3.zero;

        // Interpolation smooths rendering between fixed steps, and continuous collision detection
        // reduces tunnelling at speed.
        rb.interpolation = RigidbodyInterpolation.Interpolate;
        rb.collisionDetectionMode = CollisionDetectionMode.Continuous;

        // Initialize target rotation to current rotation
        targetRotation = rb.rotation;

        if (wheelLoopAudio != null)
        {
            wheelLoopAudio.loop = true;
            wheelLoopAudio.playOnAwake = false;
            // The wheel loop stays stopped until FixedUpdate sees enough speed, while the motor
            // plays from the start and only its pitch changes.
            wheelLoopAudio.Stop();
        }

        if (motorAudio != null)
        {
            motorAudio.loop = true;
            motorAudio.playOnAwake = false;
            motorAudio.Play();
        }

        if (trailParticles != null)
        {
            trailParticles.Stop();
        }
    }

    void Update()
    {
        if (UnityEngine.InputSystem.Gamepad.all.Count == 0 && UnityEngine.InputSystem.Keyboard.current != null)
        {
            float h = (UnityEngine.InputSystem.Keyboard.current.dKey.isPressed ? 1f : 0f) - (UnityEngine.InputSystem.Keyboard.current.aKey.isPressed ? 1f : 0f);
            float v = (UnityEngine.InputSystem.Keyboard.current.wKey.isPressed ? 1f : 0f) - (UnityEngine.InputSystem.Keyboard.current.sKey.isPressed ? 1f : 0f);
            // Normalizing keeps diagonals at the same speed as straight moves, e.g. (1,1) becomes
            // about (0.707,0.707), and a zero vector stays zero.
            moveInput = new Vector2(h, v).normalized;
        }
    }

    public void OnMove(UnityEngine.InputSystem.InputValue value)
    {
        if (UnityEngine.InputSystem.Gamepad.all.Count > 0)
        {
            // Stick values are used as given, so a partial deflection gives a partial speed.
            moveInput = value.Get<Vector2>();
        }
    }

    void FixedUpdate()
    {
        // Input y maps to world z, so movement follows world axes, not the vehicle's facing.
        Vector3 inputDir = new Vector3(moveInput.x, 0f, moveInput.y);
        Vector3 velocity = inputDir * maxSpeed;
        // velocity is the commanded value, not the body's measured velocity, so a blocked body
        // still reports full speed to the audio code below.
        rb.MovePosition(rb.position + velocity * Time.fixedDeltaTime);

        // Smooth turning with target rotation
        if (inputDir.sqrMagnitude > 0.001f)
        {
            // The guard avoids LookRotation on a zero vector; with no input the last heading is
            // kept.
            targetRotation = Quaternion.LookRotation(inputDir);
        }

        // At a 0.02 s step the factor is 0.2, so each step closes 20% of the remaining angle.
        rb.MoveRotation(Quaternion.Slerp(rb.rotation, targetRotation, 10f * Time.fixedDeltaTime));

        // Because velocity is inputDir times maxSpeed, this ratio equals the input's length, from
        // 0 to 1 for keyboard input.
        float speedRatio = velocity.magnitude / maxSpeed;

        // Audio updates
        if (wheelLoopAudio != null)
        {
            // The 0.05 threshold keeps small stick drift from starting the wheel loop.
            if (speedRatio > 0.05f)
            {
                if (!wheelLoopAudio.isPlaying)
                    wheelLoopAudio.Play();
            }
            else
            {
                if (wheelLoopAudio.isPlaying)
                    wheelLoopAudio.Stop();
            }
        }

        if (motorAudio != null)
        {
            float targetPitch = Mathf.Lerp(motorMinPitch, motorMaxPitch, speedRatio);
            // At full speed the target is 1.4, and at a 0.02 s step the pitch closes 8% of the gap
            // to it per step.
            motorAudio.pitch = Mathf.Lerp(motorAudio.pitch, targetPitch, Time.fixedDeltaTime * motorPitchLerpSpeed);
        }

        // Decrease brake sound cooldown timer
        brakeSoundTimer -= Time.fixedDeltaTime;

        // Detect sudden deceleration for brake sound
        float lastSpeedRatio = lastVelocity.magnitude / maxSpeed;
        // Releasing a key from full speed gives a drop from 1 to 0, which exceeds 0.2; easing a
        // stick back by less than 0.2 per step never triggers.
        if (lastSpeedRatio - speedRatio > brakeSpeedDropThreshold)
        {
            if (brakeSoundTimer <= 0f)
            {
                PlayBrakeSound();
                // The cooldown only limits the sound; the pitch cut below still applies on every
                // step whose drop exceeds the threshold.
                brakeSoundTimer = brakeSoundCooldown;
            }

            // Reduce motor pitch temporarily
            if (motorAudio != null)
            {
                // The cut is temporary because the lerp above pulls the pitch back toward its
                // target on later steps.
                motorAudio.pitch *= brakePitchReduction;
            }
        }

        // Stored for the next step's deceleration comparison.
        lastVelocity = velocity;

        // Animator bool Driving based on movement
        if (prefabAnimator != null)
        {
            // A squared length above 0.1 means an input length above about 0.316.
            bool isMoving = moveInput.sqrMagnitude > 0.1f;
            prefabAnimator.SetBool("Driving", isMoving);

            // Start and Stop fire only on transitions, while Driving is set on every step.
            if (isMoving && !wasMoving)
                prefabAnimator.SetTrigger("Start");

            if (!isMoving && wasMoving)
                prefabAnimator.SetTrigger("Stop");

            wasMoving = isMoving;
        }

        // Trail particles
        if (trailParticles != null)
        {
            // This is an exact zero test, so any nonzero stick value keeps the particles playing.
            if (moveInput != Vector2.zero)
            {
                if (!trailParticles.isPlaying)
                    trailParticles.Play();
            }
            else
            {
                if (trailParticles.isPlaying)
                    trailParticles.Stop();
            }
        }
    }

    void PlayBrakeSound()
    {
        if (brakeAudioSource == null) return;

        // With the default range of 0.15 the pitch falls between 0.85 and 1.15.
        float randomPitch = 1f + Random.Range(-brakePitchRandomRange, brakePitchRandomRange);
        brakeAudioSource.pitch = randomPitch;
        brakeAudioSource.Play();
    }
}

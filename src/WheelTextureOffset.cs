/*
 * Animates a wheel material by swapping its X texture offset. While the PlayerMovement input is
 * nonzero, it alternates between two driving offsets every waitingTime seconds; when the input
 * stops, it returns to the stop offset. isDriving marks the transition, so the timer and toggle
 * reset only when a drive begins and the stop offset is written only once. SetOffset keeps the
 * existing Y offset.
 */
using UnityEngine;

public class WheelTextureOffset : MonoBehaviour
{
    [Header("References")]
    public PlayerMovement playerMovement;
    public Material wheelMaterial; // Assign WheelMaterial here

    [Header("Offsets (X axis)")]
    public float stopOffset = 0f;
    public float drivingOffset1 = 0.35f;
    public float drivingOffset2 = -1.34f;

    [Header("Switch Settings")]
    public float waitingTime = 0.2f; // Change every x seconds

    private bool isDriving = false;
    private bool toggleState = false;
    private float timer = 0f;
    private Vector2 currentOffset;

    void Start()
    {
        // Start in stop pose
        SetOffset(stopOffset);
    }

    void Update()
    {
        if (playerMovement == null || wheelMaterial == null)
            return;

        // Check if moving
        if (playerMovement.MoveInput.sqrMagnitude > 0.01f)
        {
            if (!isDriving)
            {
                isDriving = true;
                timer = 0f;
                // The toggle flips before each write, so false here makes the first swap, after
                // waitingTime (0.2 s by default), show drivingOffset1.
                toggleState = false; // Start with drivingOffset1
            }

            // Increase timer
            timer += Time.deltaTime;

            if (timer >= waitingTime)
            {
                timer = 0f;
                toggleState = !toggleState;

                if (toggleState)
                    SetOffset(drivingOffset1);
                else
                    SetOffset(drivingOffset2);
            }
        }
        else
        {
            if (isDriving)
            {
                isDriving = false;
                SetOffset(stopOffset);
            }
        }
    }

    void SetOffset(float xOffset)
    {
        currentOffset = wheelMaterial.mainTextureOffset;
        currentOffset.x = xOffset;
        wheelMaterial.mainTextureOffset = currentOffset;
    }
}

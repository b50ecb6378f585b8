/*
 * Spins the object around its local Y axis at a frame-rate-independent rate, e.g. 90 degrees per
 * second by default.
 */
using UnityEngine;

public class SimpleRotateY : MonoBehaviour
{
    [Header("Rotation Speed (degrees per second)")]
    public float rotationSpeed = 90f;

    void Update()
    {
        // Continuous rotation around Y axis
        transform.Rotate(0f, rotationSpeed * Time.deltaTime, 0f);
    }
}

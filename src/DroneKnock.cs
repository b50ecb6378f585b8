/*
 * When a collider on droneLayer enters this trigger, applies a fixed force along knockDirection.
 * This happens only if the collider has a DroneController that is currently controlled and a
 * Rigidbody.
 */
using UnityEngine;

public class DroneKnock : MonoBehaviour
{
    [Header("Síla odfouknutí")]
    public float forceAmount = 10f;
    public ForceMode forceMode = ForceMode.Impulse;

    [Header("Směr odfouknutí")]
    public Vector3 knockDirection = Vector3.up;

    [Header("Drone Layer")]
    public LayerMask droneLayer;

    private void OnTriggerEnter(Collider other)
    {
        // A bitmask test: the object's layer bit must be set in droneLayer. For example, layer 8
        // needs bit value 256.
        if ((droneLayer.value & (1 << other.gameObject.layer)) == 0)
            return;

        DroneController drone = other.GetComponent<DroneController>();
        if (drone != null && drone.isControlled)
        {
            Rigidbody rb = other.GetComponent<Rigidbody>();
            if (rb != null)
            {
                Vector3 dir = knockDirection.normalized;
                rb.AddForce(dir * forceAmount, forceMode);
            }
        }
    }
}

/*
 * Applies a fixed force along knockDirection to any rigidbody whose collider enters this trigger,
 * with no layer or tag filter.
 */
using UnityEngine;

public class UniversalKnock : MonoBehaviour
{
    [Header("Síla odfouknutí")]
    public float forceAmount = 10f;
    public ForceMode forceMode = ForceMode.Impulse;

    [Header("Směr odfouknutí")]
    public Vector3 knockDirection = Vector3.up;

    void OnTriggerEnter(Collider other)
    {
        Rigidbody rb = other.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // Normalizing makes forceAmount the full force, whatever length knockDirection has.
            Vector3 dir = knockDirection.normalized;
            rb.AddForce(dir * forceAmount, forceMode);
            Debug.Log($"Applied force to {other.name}");
        }
    }
}

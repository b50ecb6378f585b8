/*
 * Two rigidbody helpers. PushableObject freezes while touching a Drone-tagged object.
 * PickableObject switches between a solid dynamic body and a kinematic trigger when picked up and
 * dropped.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PushableObject : MonoBehaviour
{
    private Rigidbody rb;
    void Awake() { rb = GetComponent<Rigidbody>(); }
    /// <summary>
    /// Turning kinematic on contact stops the drone from shoving the object. It becomes dynamic
    /// again once contact ends.
    /// </summary>
    void OnCollisionEnter(Collision collision) { if (collision.gameObject.CompareTag("Drone")) rb.isKinematic = true; }
    void OnCollisionExit(Collision collision) { if (collision.gameObject.CompareTag("Drone")) rb.isKinematic = false; }
}

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class PickableObject : MonoBehaviour
{
    private Rigidbody rb;
    private Collider col;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        col = GetComponent<Collider>();

        rb.isKinematic = false;
        col.isTrigger = false;
    }

    /// <summary>
    /// While the object is held, being kinematic and a trigger stops both physics motion and solid
    /// collisions. OnDropped reverses both settings.
    /// </summary>
    public void OnPickedUp()
    {
        if (rb != null)
            rb.isKinematic = true;
        if (col != null)
            col.isTrigger = true;
    }

    public void OnDropped()
    {
        if (rb != null)
            rb.isKinematic = false;
        if (col != null)
            col.isTrigger = false;
    }
}

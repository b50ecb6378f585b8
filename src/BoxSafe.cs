/*
 * Starts as a trigger volume and turns solid once an object with the required tag enters it. When
 * that happens, its own collider stops being a trigger and an optional mesh collider is switched
 * on. The change is one-way, so later entries are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class BoxSafe : MonoBehaviour
{
    [Header("Settings")]
    public string requiredTag = "Plug";

    [Header("Colliders")]
    [Tooltip("MeshCollider který se má zapnout při zhmotnění")]
    public MeshCollider meshColliderToEnable;

    Collider boxCollider;
    bool isSolid;

    void Awake()
    {
        boxCollider = GetComponent<Collider>();
        boxCollider.isTrigger = true;

        if (meshColliderToEnable != null)
            meshColliderToEnable.enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isSolid) return;

        if (other.CompareTag(requiredTag))
        {
            Solidify();
        }
    }

    void Solidify()
    {
        isSolid = true;
        boxCollider.isTrigger = false;

        if (meshColliderToEnable != null)
            meshColliderToEnable.enabled = true;

        Debug.Log("BoxSafe solidify");
    }

}

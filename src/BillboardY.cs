/*
 * Turns the object every late frame to face the main camera, rotating only about its vertical
 * axis.
 */
using UnityEngine;

public class BillboardY : MonoBehaviour
{
    void LateUpdate()
    {
        if (!Camera.main) return;

        Vector3 lookDir = Camera.main.transform.position - transform.position;
        lookDir.y = 0f; // Y-frozen -> jen rotuje kolem osy Y

        // Skips the turn when the camera is almost straight above or below, where the flattened
        // direction has no usable heading.
        if (lookDir.sqrMagnitude < 0.001f)
            return;

        transform.rotation = Quaternion.LookRotation(lookDir);
    }
}

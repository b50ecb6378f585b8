/*
 * In LateUpdate, after the target has moved, eases this transform toward the target's position
 * with SmoothDamp and toward its rotation with Slerp.
 */
using UnityEngine;

public class SmoothFollowVisual : MonoBehaviour
{
        [Header("Target To Follow")]
    public Transform target;

    [Header("Smoothing")]
    public float positionSmooth = 15f;
    public float rotationSmooth = 15f;

    private Vector3 positionVelocity;

    void LateUpdate()
    {
        if (target == null)
            return;

        // Position damping
        transform.position = Vector3.SmoothDamp(
            transform.position,
            target.position,
            ref positionVelocity,
            1f / positionSmooth
        );

        // Rotation damping
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            target.rotation,
            Time.deltaTime * rotationSmooth
        );
    }
}

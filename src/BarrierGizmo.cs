using UnityEngine;

public class BarrierGizmo : MonoBehaviour
{
    public Color gizmoColor = new Color(1f, 0f, 0f, 0.3f); // Red, semi-transparent

    /// <summary>
    /// Draws only for box colliders; any other collider type draws nothing.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        BoxCollider col = GetComponent<Collider>() as BoxCollider;
        if (col != null)
        {
            // Apply the object's world position/rotation/scale to the gizmo's center
            Gizmos.matrix = transform.localToWorldMatrix;
            // Draw a cube matching the collider's center and size
            Gizmos.DrawCube(col.center, col.size);
        }
    }
}

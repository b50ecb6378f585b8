using UnityEngine;

/// <summary>
/// Keeps the object inside the camera viewport margin once the camera can no longer zoom out.
/// </summary>
[RequireComponent(typeof(Transform))]
public class PlayerBoundary : MonoBehaviour
{
    public CameraController cameraController;
    [Tooltip("Rychlost když ho vracíme dovnitř (větší = rychlejší)")]
    public float correctionSpeed = 30f;

    Vector3 lastInsidePosition;

    void Start()
    {
        if (cameraController == null)
            cameraController = Camera.main.GetComponent<CameraController>();

        lastInsidePosition = transform.position;
    }

    void LateUpdate()
    {
        if (cameraController == null) return;

        // Viewport pozice hoveru
        Vector3 vp = Camera.main.WorldToViewportPoint(transform.position);
        // vp.z > 0 rules out points behind the camera, whose x and y would otherwise look valid.
        bool inside = vp.z > 0f &&
                      vp.x >= cameraController.viewportMargin &&
                      vp.x <= (1f - cameraController.viewportMargin) &&
                      vp.y >= cameraController.viewportMargin &&
                      vp.y <= (1f - cameraController.viewportMargin);

        if (inside)
        {
            lastInsidePosition = transform.position;
            return;
        }

        // Mimo: pokud ještě můžeme zoomovat, necháme kameru oddálit.
        // Když už jsme v MAX FOV, vrátíme hovera dovnitř.
        if (cameraController.AtMaxFOV())
        {
            // Pulls the object back toward its last position inside, by at most correctionSpeed
            // units per second.
            transform.position = Vector3.MoveTowards(
                transform.position,
                lastInsidePosition,
                correctionSpeed * Time.deltaTime
            );
        }
        else
        {
            // Hover jde ještě ven, ale my jsme mimo viewport → kameru nech oddálit.
            lastInsidePosition = transform.position;
        }
    }
}

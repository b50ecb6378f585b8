/*
 * Each frame, enables the renderer only while its bounds intersect the view frustum of the main
 * camera found at Start.
 */
using UnityEngine;

public class HideIfNotVisible : MonoBehaviour
{
    Renderer rend;
    Camera cam;

    void Start()
    {
        cam = Camera.main;
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        if (rend == null || cam == null)
            return;

        bool visible = GeometryUtility.TestPlanesAABB(
            GeometryUtility.CalculateFrustumPlanes(cam),
            rend.bounds
        );

        rend.enabled = visible;
    }
}

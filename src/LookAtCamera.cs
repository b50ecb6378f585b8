/*
 * Each frame, aligns the object's forward axis with the main camera's forward direction, so flat
 * UI faces the viewer.
 */
using UnityEngine;
using UnityEngine.UI;

public class LookAtCamera : MonoBehaviour
{
    public Camera mainCamera;

    void Update()
    {
        if (mainCamera == null)
            mainCamera = Camera.main;

        transform.LookAt(transform.position + mainCamera.transform.forward);
    }
}

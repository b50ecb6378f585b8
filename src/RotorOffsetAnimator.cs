/*
 * Steps a material's X texture offset through three values in turn on an endless coroutine, giving
 * a stepped rotor animation. The values are copied into an array once in Start, so later inspector
 * edits have no effect. Because the code writes the material asset itself, every renderer sharing
 * that material changes together.
 */
using System.Collections;
using UnityEngine;

public class RotorOffsetAnimator : MonoBehaviour
{
    [Header("Material Settings")]
    public Material rotorMaterial; // Assign RotorMaterial ASSET, not Renderer

    [Header("Offset Values (X axis only)")]
    public float offset1 = 0f;
    public float offset2 = 0.3f;
    public float offset3 = 0.6f;

    [Header("Timing")]
    public float frameDelay = 0.1f; // seconds

    private int currentIndex = 0;
    private float[] offsets;

    void Start()
    {
        if (rotorMaterial == null)
        {
            Debug.LogError("RotorOffsetAnimator: Missing rotorMaterial!");
            // Returning here means the coroutine never starts.
            return;
        }

        offsets = new float[] { offset1, offset2, offset3 };
        StartCoroutine(AnimateRotor());
    }

    IEnumerator AnimateRotor()
    {
        while (true)
        {
            float xOffset = offsets[currentIndex];
            rotorMaterial.mainTextureOffset = new Vector2(xOffset, 0f);

            currentIndex++;
            if (currentIndex >= offsets.Length)
                currentIndex = 0;

            // With a frameDelay of 0.1 the three-value cycle repeats every 0.3 s.
            yield return new WaitForSeconds(frameDelay);
        }
    }
}

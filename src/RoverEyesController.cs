/*
 * Changes the rover's eyes by applying one of five tiling and offset presets to one texture
 * property of a selected material on the renderer. Each public Eyes method selects a preset, and
 * GetMaterial resolves the material and logs an error when the renderer or index cannot be used.
 */
using UnityEngine;

public class RoverEyesController : MonoBehaviour
{
    public Renderer targetRenderer;
    public int materialIndex = 0;

    public string textureProperty = "_MainTex"; // URP Lit uses _BaseMap

    [System.Serializable]
    public class EyeSettings
    {
        public Vector2 tiling = Vector2.one;
        public Vector2 offset = Vector2.zero;
    }

    public EyeSettings normal;
    public EyeSettings tired;
    public EyeSettings happy;
    public EyeSettings closed;
    public EyeSettings open;

    Material GetMaterial()
    {
        if (targetRenderer == null)
        {
            Debug.LogError("Renderer not assigned!");
            return null;
        }

        // Reading materials yields instance copies, so the change touches only this renderer.
        Material[] mats = targetRenderer.materials;

        if (materialIndex >= mats.Length)
        {
            Debug.LogError("Material index out of range! Count: " + mats.Length);
            return null;
        }

        return mats[materialIndex];
    }

    void Apply(EyeSettings s)
    {
        Material mat = GetMaterial();
        if (mat == null) return;

        // Tiling sets the portion of the texture shown, and offset sets where it starts.
        mat.SetTextureScale(textureProperty, s.tiling);
        mat.SetTextureOffset(textureProperty, s.offset);
    }

    public void EyesNormal() => Apply(normal);
    public void EyesTired() => Apply(tired);
    public void EyesHappy() => Apply(happy);
    public void EyesClosed() => Apply(closed);
    public void EyesOpen() => Apply(open);
}

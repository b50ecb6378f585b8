/*
 * Changes the drone's face by setting the tiling and offset of one texture property on one
 * material of a renderer, so each expression shows a different region of the texture. Each public
 * Face method applies one inspector-configured preset through Apply, which fetches the material
 * with GetMaterial.
 */
using UnityEngine;

public class DroneFaceController : MonoBehaviour
{
    public Renderer targetRenderer;
    public int materialIndex = 0;

    public string textureProperty = "_BaseMap"; // URP texture

    [System.Serializable]
    public class FaceSettings
    {
        /// <summary>
        /// The default tiling of one and offset of zero show the whole texture unchanged.
        /// </summary>
        public Vector2 tiling = Vector2.one;
        public Vector2 offset = Vector2.zero;
    }

    public FaceSettings normal;
    public FaceSettings happy;
    public FaceSettings scared;
    public FaceSettings wink;
    public FaceSettings hurt;
    public FaceSettings angry;
    public FaceSettings bored;
    public FaceSettings sleep;
    public FaceSettings sarcastic;

    Material GetMaterial()
    {
        if (targetRenderer == null)
        {
            Debug.LogError("Drone Renderer not assigned!");
            return null;
        }

        // Reading materials returns per-renderer material instances, so the change affects only
        // this renderer.
        Material[] mats = targetRenderer.materials;

        if (materialIndex >= mats.Length)
        {
            Debug.LogError("Material index out of range! Count: " + mats.Length);
            return null;
        }

        return mats[materialIndex];
    }

    /// <summary>
    /// Does nothing when no material can be resolved; GetMaterial has already logged the reason.
    /// </summary>
    void Apply(FaceSettings f)
    {
        Material mat = GetMaterial();
        if (mat == null) return;

        // Tiling sets how much of the texture is shown, and offset sets where that portion starts.
        mat.SetTextureScale(textureProperty, f.tiling);
        mat.SetTextureOffset(textureProperty, f.offset);
    }

    public void FaceNormal() => Apply(normal);
    public void FaceHappy() => Apply(happy);
    public void FaceScared() => Apply(scared);
    public void FaceWink() => Apply(wink);
    public void FaceHurt() => Apply(hurt);
    public void FaceAngry() => Apply(angry);
    public void FaceBored() => Apply(bored);
    public void FaceSleep() => Apply(sleep);
    public void FaceSarcastic() => Apply(sarcastic);
}

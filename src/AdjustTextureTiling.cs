using UnityEngine;

/// <summary>
/// Each frame rescales the main texture so the pattern keeps a steady density as the object is
/// scaled.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class AdjustTextureTiling : MonoBehaviour
{
    // A multiplier for adjusting tiling. You can set this in the Inspector as needed.
    public Vector2 tilingMultiplier = Vector2.one;

    private Renderer objectRenderer;

    void Start()
    {
        // Get the Renderer component attached to the object.
        objectRenderer = GetComponent<Renderer>();

        // Initially update tiling to match the object's scale.
        UpdateTiling();
    }

    void Update()
    {
        // Update the tiling every frame to react to changes in the object's scale.
        UpdateTiling();
    }

    // This method calculates the required tiling based on the object's scale.
    void UpdateTiling()
    {
        if (objectRenderer == null)
        {
            objectRenderer = GetComponent<Renderer>();
        }
        // Reading material gives this renderer its own material instance, so tiling changes never
        // touch the shared asset.
        if (objectRenderer != null && objectRenderer.material != null)
        {
            // The object's scale (ignoring the y-axis for a 2D or top-down 3D plane, adjust as needed)
            Vector3 scale = transform.localScale;

            // Calculate tiling values by multiplying the object's x and z scale values with the multiplier.
            Vector2 tiling = new Vector2(scale.x * tilingMultiplier.x, scale.z * tilingMultiplier.y);

            // Apply the tiling to the material's main texture scale.
            objectRenderer.material.mainTextureScale = tiling;
        }
    }
}

// Stand-in for the legacy image effects of Unity Standard Assets (global namespace): ImageEffectBase, the
// base of the game's Twirl/Vortex/Sepia effects (its shader, the material made from it), and
// ImageEffects.RenderDistortion. Nothing is drawn: the material gets its values and the blit is a call.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    /// The shader that this image effect renders with.
    public Shader shader;

    Material m_Material;

    /// <summary>Without a usable shader the effect switches itself off.</summary>
    protected virtual void Start()
    {
        if (!shader || !shader.isSupported)
            enabled = false;
    }

    /// <summary>A material of the shader, made on first use and kept out of the scene.</summary>
    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(shader);
                m_Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (m_Material)
            DestroyImmediate(m_Material);
    }
}

public static class ImageEffects
{
    /// <summary>Twists the picture by angle degrees around center (0..1 screen units) within radius.</summary>
    public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
    {
        material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
        material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        Graphics.Blit(source, destination, material);
    }
}

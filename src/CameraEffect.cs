using UnityEngine;

/// <summary>
/// Runs in the editor too, so the flicker shows without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class CameraEffect : MonoBehaviour
{
    public float lerpLevel;
    public Texture flickerTexture;
    public Color flickerColor;
    public Material curMaterial { get; private set; }

    Shader curShader;

    // Use this for initialization
    void Start()
    {
        // If the shader cannot be found, curShader stays null and OnRenderImage copies the image
        // through unchanged.
        curShader = Shader.Find("ORG/FlickerEffect");
    }

    public Material material
    {
        get
         {
            // The material is created lazily and kept out of the scene and saves through its hide
            // flags.
            if (curMaterial == null)
            {
                curMaterial = new Material(curShader);
                curMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            return curMaterial;
        }
    }

    void OnDisable()
    {
        // The hidden material is not kept by the scene, so it goes with the component; the
        // material getter makes a new one when the effect runs again.
        if (curMaterial)
        {
            DestroyImmediate(curMaterial);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (curShader != null)
        {
            material.SetFloat("_LerpLevel", lerpLevel);
            // The texture is set only when one is assigned; otherwise the material keeps its
            // previous texture.
            if (flickerTexture != null)
            {
                material.SetTexture("MainTex", flickerTexture);
            }
            material.SetColor("_FlickerColor", flickerColor);
            Graphics.Blit(source, destination, material);
        }
        else
        {
            Graphics.Blit(source, destination);
        }

    }

}

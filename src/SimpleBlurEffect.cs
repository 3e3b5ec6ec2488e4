using UnityEngine;

/// <summary>
/// Blur on the main camera. While enabled it blurs the screen through _Material ("_BlurRadius",
/// "_Alpha"), which the pond refresh fades. Panels with a blurred backdrop switch
/// SetRenderToTexture on while they are open and show renderToTex in a RawImage.
/// </summary>
public class SimpleBlurEffect : MonoBehaviour
{
    public static SimpleBlurEffect Instance;

    public Material _Material;

    /// <summary>
    /// Created on the first SetRenderToTexture(true) and kept, so a RawImage given it stays valid.
    /// </summary>
    public RenderTexture renderToTex;

    private bool renderToTexture;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetRenderToTexture(bool value)
    {
        renderToTexture = value;
        if (value && renderToTex == null)
        {
            renderToTex = new RenderTexture(Screen.width, Screen.height, 0);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (renderToTexture)
        {
            // The blurred frame goes to the backdrop texture; the screen gets the plain frame.
            Graphics.Blit(source, renderToTex, _Material);
            Graphics.Blit(source, destination);
        }
        else
        {
            Graphics.Blit(source, destination, _Material);
        }
    }
}

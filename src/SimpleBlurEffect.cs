using UnityEngine;

/// <summary>
/// Blur on the main camera, disabled while nothing needs it. Enabled, it draws the frame through
/// _Material ("_BlurRadius", "_Alpha"), which the pond refresh fades. Panels with a blurred
/// backdrop switch SetRenderToTexture on while they are open and show renderToTex in a RawImage.
/// </summary>
public class SimpleBlurEffect : MonoBehaviour
{
    public static SimpleBlurEffect Instance;

    public Material _Material;

    /// <summary>
    /// The backdrop texture, set on the camera; the blurred frame is drawn into it while
    /// SetRenderToTexture is on.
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

    /// <summary>
    /// Also enables or disables the effect, since only an enabled effect draws into renderToTex.
    /// </summary>
    public void SetRenderToTexture(bool value)
    {
        renderToTexture = value;
        enabled = value;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (renderToTexture && renderToTex != null)
        {
            Graphics.Blit(source, renderToTex, _Material);
        }
        Graphics.Blit(source, destination, _Material);
    }
}

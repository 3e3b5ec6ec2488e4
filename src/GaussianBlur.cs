/*
 * Runs each rendered camera frame through the assigned material's shader with Graphics.Blit.
 */
using UnityEngine;

public class GaussianBlur : MonoBehaviour
{
	public Material material;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, material);
	}
}

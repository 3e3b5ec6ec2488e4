/*
 * Hooks a command buffer onto a directional light that, after the screen-space shadow mask is
 * built, publishes the render target active at that point as the global texture _ShadowMask for
 * shaders.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace StylizedWater
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(Light))]
	public class StylizedWaterShadowCaster : MonoBehaviour {

		CommandBuffer cmd;

		public Light dirLight = null;

		void OnEnable ()
		{
			if (dirLight == null) {
				dirLight = GetComponent<Light> ();
			}
			// Skipped when the light already has a buffer at this event, so re-enabling does not
			// stack another.
			if (dirLight != null && dirLight.GetCommandBuffers (LightEvent.AfterScreenspaceMask).Length < 1) {
				cmd = new CommandBuffer ();
                cmd.name = "Water Shadow Mask";
				cmd.SetGlobalTexture("_ShadowMask", new RenderTargetIdentifier(BuiltinRenderTextureType.CurrentActive));
                dirLight.AddCommandBuffer (LightEvent.AfterScreenspaceMask, cmd);
			}
		}

		void OnDisable ()
		{
			if (dirLight != null) {
				dirLight.RemoveAllCommandBuffers ();
			}
		}
	}
}

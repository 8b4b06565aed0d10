/*
 * Image effect that, for each rendered image, hands its ramp texture and offset to the material
 * and blits the source through it into the destination.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	[ExecuteInEditMode]
	[AddComponentMenu("Image Effects/Color Adjustments/Grayscale")]
	public class Grayscale : ImageEffectBase
	{
		public Texture textureRamp;
		public float rampOffset;

		// Called by camera to apply image effect
		void OnRenderImage (RenderTexture source, RenderTexture destination)
		{
			material.SetTexture ("_RampTex", textureRamp);
			material.SetFloat ("_RampOffset", rampOffset);
			Graphics.Blit (source, destination, material);
		}
	}
}

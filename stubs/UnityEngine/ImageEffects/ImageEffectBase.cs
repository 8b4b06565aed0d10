// Unity Standard Assets stand-in: ImageEffectBase, the base of the camera image effects (the stand-in draws nothing).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>A camera image effect: it keeps the material its shader draws with.</summary>
	public class ImageEffectBase : MonoBehaviour
	{
		Material _material;

		protected Material material
		{
			get
			{
				if (_material == null) _material = new Material();
				return _material;
			}
		}
	}
}

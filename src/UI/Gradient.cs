using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
	/// <summary>
	/// A uGUI effect that colours the graphic on its object from vertex1 at the top to vertex2 at
	/// the bottom, spread as gradientMode says. With overwriteAllColor the gradient replaces the
	/// text's own colours (rich text colour tags included) instead of tinting them.
	/// </summary>
	public class Gradient : BaseMeshEffect
	{
		public GradientMode gradientMode = GradientMode.Local;
		public Color vertex1 = new Color(1f, 1f, 1f, 1f);
		public Color vertex2 = new Color(0f, 0f, 0f, 1f);
		public bool overwriteAllColor;
	}
}

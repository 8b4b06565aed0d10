// Unity engine stand-in: Renderer.
namespace UnityEngine
{
	/// <summary>
	/// Draws its object (the stand-in only holds the settings). Reading material gives the renderer
	/// its own copy of the material first, so changing it changes no other renderer.
	/// </summary>
	public class Renderer : Component
	{
		Material _material;

		public bool enabled { get; set; } = true;

		public Material material
		{
			get
			{
				if (_material != null && _material._owner != this)
				{
					_material = new Material(_material);
					_material._owner = this;
				}
				return _material;
			}
			set { _material = value; }
		}

		public string sortingLayerName { get; set; } = "Default";

		public int sortingOrder { get; set; }
	}
}

// Unity engine stand-in: Material.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A material: the shader properties (colours, numbers, textures, texture offsets) and keywords
	/// it holds. A property never set reads as zero.
	/// </summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> _properties;

		/// <summary>The renderer this material is the own copy of (see Renderer.material).</summary>
		internal Renderer _owner;

		internal Material()
		{
			_properties = new Dictionary<string, object>();
			shaderKeywords = new string[0];
		}

		/// <summary>A copy of another material, with its name, properties and keywords.</summary>
		internal Material(Material source)
		{
			name = source.name;
			_properties = new Dictionary<string, object>(source._properties);
			shaderKeywords = (string[])source.shaderKeywords.Clone();
		}

		public string[] shaderKeywords { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { _properties["_Color"] = value; }
		}

		public Color GetColor(string name) { return Get<Color>(name); }

		public float GetFloat(string name) { return Get<float>(name); }

		public void SetFloat(string name, float value) { _properties[name] = value; }

		public void SetTexture(string name, Texture value) { _properties[name] = value; }

		public void SetTextureOffset(string name, Vector2 value) { _properties[name + "_Offset"] = value; }

		T Get<T>(string name)
		{
			object value;
			return _properties.TryGetValue(name, out value) && value is T ? (T)value : default(T);
		}
	}
}

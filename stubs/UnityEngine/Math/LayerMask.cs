// Unity engine stand-in: LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A set of layers as a bit mask. Layer names: Unity's built-in ones keep their numbers; the
	/// game's own names (its project settings are not part of the sources) get the free user
	/// layers from 8 upward in the order they are first asked for.
	/// </summary>
	public struct LayerMask
	{
		private const int kFirstUserLayer = 8;
		private const int kLayerCount = 32;

		private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
		};
		private static int _nextUserLayer = kFirstUserLayer;

		private int _mask;

		public int value
		{
			get { return _mask; }
			set { _mask = value; }
		}

		/// <summary>
		/// The layer's number; -1 for an empty name or when all 32 layers are taken.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			lock (_layers)
			{
				int layer;
				if (_layers.TryGetValue(layerName, out layer))
				{
					return layer;
				}
				if (_nextUserLayer >= kLayerCount)
				{
					return -1;
				}
				layer = _nextUserLayer++;
				_layers.Add(layerName, layer);
				return layer;
			}
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask._mask;
		}

		public static implicit operator LayerMask(int mask)
		{
			LayerMask result = new LayerMask();
			result._mask = mask;
			return result;
		}
	}
}

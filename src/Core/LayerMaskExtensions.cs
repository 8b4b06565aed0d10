using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Layer masks built from layer names.
	/// </summary>
	public static class LayerMaskExtensions
	{
		/// <summary>
		/// A mask holding each named layer; a name that is no layer adds nothing.
		/// </summary>
		public static LayerMask NamesToMask(string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = LayerMask.NameToLayer(layerName);
				if (layer >= 0)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}

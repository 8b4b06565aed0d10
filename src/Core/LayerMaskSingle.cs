using UnityEngine;

namespace Belsavel.Core
{ 
	[System.Serializable]
	/// <summary>
	/// Representation in the inspector to select a single layer.
	/// Allows to then use an integer value to assign to gameObjects.
	/// </summary>
	public class LayerMaskSingle
	{
		public string layerName = "Default";
		
		/// <summary>
		/// Unity's value to assign gameObjects to a layer
		/// </summary>
		public int valueIndex
		{
			// NameToLayer returns -1 for an unknown name.
			get { return LayerMask.NameToLayer(layerName); }
		}
		
		/// <summary>
		/// Integer value of the layer
		/// </summary>
		public int value
		{
			// Layer 8 gives 256. A layer index of -1 shifts to 1 << 31, which is int.MinValue.
			get { return 1 << valueIndex; }
		}
	}
}

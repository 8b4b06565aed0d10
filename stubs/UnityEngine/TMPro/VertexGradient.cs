// Unity engine stand-in: VertexGradient (TextMesh Pro).
using System;
using UnityEngine;

namespace TMPro
{
	/// <summary>
	/// The corner colours of a TextMesh Pro text's gradient (the ones the game reads).
	/// </summary>
	[Serializable]
	public struct VertexGradient
	{
		public Color topLeft;
		public Color bottomLeft;
	}
}

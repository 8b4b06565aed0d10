/*
 * Write-only target transform and Vector3 offset to follow.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IFollowUIObject
	{
		Transform TargetTransform { set; }
		Vector3 Offset { set; }
	}
}

using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Shows a default gameObject name for the field in the editor
	/// </summary>
	public class DefaultGameObjectNameAttribute : PropertyAttribute
	{
	}

	/// <summary>
	/// Prevents drawing the field in the inspector when the application is playing
	/// </summary>
	public class DisableInspectorOnPlayAttribute : PropertyAttribute
	{
	}

	/// <summary>
	/// Adds additional comments to the field in the inspector
	/// </summary>
	public class InspectorCommentAttribute : PropertyAttribute
	{
		/// <summary>
		/// Set once by the constructor and shown beside the field in the inspector.
		/// </summary>
		public string comment;
		
		public InspectorCommentAttribute (string comment)
		{
			this.comment = comment;
		}
	}

	/// <summary>
	/// Makes a field read-only in the editor
	/// </summary>
	public class ReadOnlyAttribute : PropertyAttribute
	{
	}
}

using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Property drawer attribute used to specify the extension to use for a drawer attribute
	/// </summary>
	public class MultiplePropertyDrawerAttribute : PropertyAttribute
	{
		public MultiplePropertyDrawerAttribute(params string[] inspectorExtensions)
		{
			// A null array only comes from an explicit null argument. It is replaced so Extensions
			// is never null after construction.
			if (inspectorExtensions == null)
			{
				inspectorExtensions = new string[] {  };
			}
			Extensions = inspectorExtensions;
		}
		// Inspector Extensions associated
		public string[] Extensions { get; set; }
	}
}

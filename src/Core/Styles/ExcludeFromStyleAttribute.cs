using System;

namespace Belsavel.Core.Styles
{
	/// <summary>
	/// Marks a property or field that a style must leave alone when it is applied to the object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class ExcludeFromStyleAttribute : Attribute
	{
	}
}

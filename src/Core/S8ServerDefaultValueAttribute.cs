using System;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Holds the default value of a property in order to compare
	/// it with the server response when returning the properties
	/// in a server request. 
	/// 
	/// In other words, a serialized property will only be sent
	/// back to the server if it is not at its default value
	/// (i.e. to save bandwith)
	/// </summary>
	public class S8ServerDefaultValueAttribute : Attribute
	{
		public S8ServerDefaultValueAttribute(object defaultValue)
		{
			// C# only allows constants, typeof expressions or arrays of these as attribute
			// arguments.
			Value = defaultValue;
		}
		/// <summary>
		/// Property default value
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		public object Value { get; private set; }
	}
}

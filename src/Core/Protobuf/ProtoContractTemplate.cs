using System;
using UnityEngine;
using DateTime = System.DateTime;

namespace Belsavel.Core.Protobuf
{
	/// <summary>
	/// specify that a type provides a common serialization template
	/// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class ProtoContractTemplate : System.Attribute
    {
        public ProtoContractTemplate() { }

		/// <summary>
		/// IsDynamic is passed to the template's InitSerializer to set DynamicType on the value
		/// member.
		/// </summary>
		public ProtoContractTemplate(bool isDynamic)
		{
			this.IsDynamic = isDynamic;
		}

		public bool IsDynamic { get; private set; }
    }
}

/*
 * Request contract that adds a settable RequestMessage to byte-array serialization.
 */
using Belsavel.Core;
using Belsavel.Core.API;

namespace Belsavel.Core.API
{
	public interface IAPIRequest : ISerializableByteArray
	{
		RequestMessage RequestMessage { get; set; }
	}
}

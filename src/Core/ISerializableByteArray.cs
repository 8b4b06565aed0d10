/*
 * Round-trip byte serialization; IAPIRequest and IChangeEvent both build on this contract.
 */
namespace Belsavel.Core
{
	public interface ISerializableByteArray
	{
		byte[] Serialize();	
		void Deserialize( byte[] message );
	}
}

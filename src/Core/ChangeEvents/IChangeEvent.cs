/*
 * Serializable change event with a read-only ChangeEventMessage, unlike IAPIRequest whose message
 * is settable.
 */
using Belsavel.Core.ChangeEvents;

namespace Belsavel.Core.ChangeEvents
{
	public interface IChangeEvent : Core.ISerializableByteArray
	{		
		ChangeEventMessage ChangeEventMessage { get; }
	}
}

using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents
{
	/// <summary>
	/// A list of change events of mixed types, as ChangeEventController keeps them in its offline
	/// cache. Each event is stored as a SelfDescribingProtobufMessage (its type name plus its
	/// bytes), so it is read back as its own type.
	/// </summary>
	[ProtoContract]
	public class ChangeEventMessageList : ProtobufMessage
	{
		#region Members
		[ProtoMember(1)]
		private SelfDescribingProtobufMessage[] _changeEvents;
		#endregion

		#region Constructors
		public ChangeEventMessageList() { }

		public ChangeEventMessageList(IChangeEvent[] changeEvents) : this()
		{
			_changeEvents = new SelfDescribingProtobufMessage[changeEvents.Length];
			for (int i = 0; i < changeEvents.Length; i++)
			{
				_changeEvents[i] = new SelfDescribingProtobufMessage(changeEvents[i]);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The events in their stored order. An entry whose type is unknown or whose bytes cannot
		/// be read is left out (SelfDescribingProtobufMessage logs it).
		/// </summary>
		public IChangeEvent[] GetChangeEventList()
		{
			var changeEvents = new List<IChangeEvent>();
			if (_changeEvents == null)
			{
				return changeEvents.ToArray();
			}
			foreach (var entry in _changeEvents)
			{
				var changeEvent = entry == null ? null : entry.GetContainedMessage() as IChangeEvent;
				if (changeEvent != null && changeEvent.ChangeEventMessage != null)
				{
					changeEvents.Add(changeEvent);
				}
			}
			return changeEvents.ToArray();
		}
		#endregion
	}
}

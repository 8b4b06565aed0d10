/*
 * Protobuf message reporting one fast-simulation result (cash earned, customers served, time
 * elapsed, whether it came from login) as a change event. The member numbers are its wire tags and
 * must stay fixed for encoded data to read back.
 */
using ProtoBuf;
using Belsavel.Core;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class FastSimulationChangeEventMessage : Belsavel.Core.Protobuf.ProtobufMessage, Belsavel.Core.ChangeEvents.IChangeEvent
	{
		[ProtoMember(1, IsRequired=true)]
		public Belsavel.Core.ChangeEvents.ChangeEventMessage changeEventMessage;
		
		[ProtoMember(2)]
		public int cashEarned;
		
		[ProtoMember(3)]
		public int peopleServed;
		
		[ProtoMember(4)]
		public int timeElapsed;
		
		[ProtoMember(5)]
		public bool fromLogin;
		
		/// <summary>
		/// Leaves changeEventMessage null; the other constructor creates a fresh one.
		/// </summary>
		public FastSimulationChangeEventMessage()
			: base()
		{
		}
		
		public FastSimulationChangeEventMessage(int cashEarned, int peopleServed, 
		        int timeElapsed, bool fromLogin)
			: this()
		{
			this.changeEventMessage = new Belsavel.Core.ChangeEvents.ChangeEventMessage();
			this.cashEarned = cashEarned;
			this.peopleServed = peopleServed;
			this.timeElapsed = timeElapsed;
			this.fromLogin = fromLogin;
		}
		
		public Belsavel.Core.ChangeEvents.ChangeEventMessage ChangeEventMessage {
			get {
				return changeEventMessage;
			}
		}
	}
}

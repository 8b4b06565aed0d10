using System;
using System.Reflection;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.Core.Protobuf
{
	/// <summary>
	/// Wraps any ISerializableByteArray as the full name of its type plus its serialized bytes, so
	/// the receiver (the server, or the offline cache on a later start) can rebuild it without
	/// knowing the type in advance.
	/// </summary>
	[ProtoContract]
	public class SelfDescribingProtobufMessage : ProtobufMessage
	{
		#region Members
		[ProtoMember(1)]
		private string _typeName;

		[ProtoMember(2)]
		private byte[] _messageBytes;
		#endregion

		#region Constructors
		public SelfDescribingProtobufMessage() { }

		public SelfDescribingProtobufMessage(ISerializableByteArray message) : this()
		{
			_typeName = message.GetType().FullName;
			_messageBytes = message.Serialize();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Finds the named type among the loaded assemblies, creates it and deserializes the bytes
		/// into it. Gives null, with a log, when the type is unknown, is not an
		/// ISerializableByteArray, or the bytes cannot be read as it.
		/// </summary>
		public ISerializableByteArray GetContainedMessage()
		{
			Type type = null;
			if (!string.IsNullOrEmpty(_typeName))
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(_typeName, false);
					if (type != null)
					{
						break;
					}
				}
			}
			if (type == null || !typeof(ISerializableByteArray).IsAssignableFrom(type))
			{
				Debug.LogWarning("Unknown self-described message type: " + _typeName);
				return null;
			}
			try
			{
				ISerializableByteArray message = (ISerializableByteArray)Activator.CreateInstance(type, true);
				message.Deserialize(_messageBytes ?? new byte[0]);
				return message;
			}
			catch (Exception ex)
			{
				Debug.LogWarning("Could not deserialize self-described message of type " + _typeName + ": " + ex.Message);
				return null;
			}
		}
		#endregion
	}
}

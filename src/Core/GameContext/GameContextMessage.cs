using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The game context's own values, as the server sends them in ResponseMessage.gameContext and
	/// as the offline cache keeps them; the models' values travel beside it (modelKeys/modelValues).
	/// Every property set since the last ClearDeserializedProperties, by deserializing or by
	/// patching, is listed in DeserializedProperties with its new value, and the controller adds
	/// the models it wrote there, so observers hear only what changed.
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class GameContextMessage : ProtobufMessage
	{
		#region Members
		private string _systemDataVersion;
		private uint _changeEventVersion;
		private string _systemDataPatchId;
		private Dictionary<string, object> _deserializedProperties;
		#endregion

		#region Properties
		/// <summary>
		/// The version of the server's system data; versioned cache files are named by it.
		/// </summary>
		[ProtoMember(1)]
		public string SystemDataVersion
		{
			get { return _systemDataVersion; }
			set
			{
				_systemDataVersion = value;
				DeserializedProperties["SystemDataVersion"] = value;
			}
		}

		/// <summary>
		/// The version of the last change event the context includes.
		/// </summary>
		[ProtoMember(2)]
		public uint ChangeEventVersion
		{
			get { return _changeEventVersion; }
			set
			{
				_changeEventVersion = value;
				DeserializedProperties["ChangeEventVersion"] = value;
			}
		}

		/// <summary>
		/// The patch of the system data the client holds, sent back at login with the version.
		/// </summary>
		[ProtoMember(3)]
		public string SystemDataPatchId
		{
			get { return _systemDataPatchId; }
			set
			{
				_systemDataPatchId = value;
				DeserializedProperties["SystemDataPatchId"] = value;
			}
		}

		/// <summary>
		/// Property or model name to its new value, for what changed since the last clear.
		/// </summary>
		public Dictionary<string, object> DeserializedProperties
		{
			get
			{
				if (_deserializedProperties == null)
				{
					_deserializedProperties = new Dictionary<string, object>();
				}
				return _deserializedProperties;
			}
		}
		#endregion

		#region Methods
		public void ClearDeserializedProperties()
		{
			DeserializedProperties.Clear();
		}
		#endregion
	}
}

using System;
using System.IO;
using Belsavel.Core.Protobuf.Meta;
using ProtoBuf.Meta;
using UnityEngine;

namespace Belsavel.Core.Protobuf
{
	/// <summary>
	/// Base class of every protobuf message. Messages are written and read through
	/// RuntimeTypeModel.Default with their actual runtime type, so a derived message keeps its own
	/// contract. ProtobufMessage itself carries no protobuf fields.
	/// </summary>
	public abstract class ProtobufMessage : ISerializableByteArray
	{
		#region Constructors
		protected ProtobufMessage() { }
		#endregion

		#region Protobuf Serialization
		/// <summary>
		/// Default serializer set-up for a template type: registers the type with its attributes.
		/// Template bases hide this with their own InitSerializer, which the template manager
		/// invokes by reflection.
		/// </summary>
		protected static void InitSerializer(Type type, bool isDynamic)
		{
			RuntimeTypeModel.Default.Add(type, true);
		}
		#endregion

		#region ISerializableByteArray
		/// <summary>
		/// Writes this message as its runtime type.
		/// </summary>
		public byte[] Serialize()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				RuntimeTypeModel.Default.Serialize(stream, this);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Merges the fields present in the bytes into this instance; fields absent from the
		/// bytes keep their values (repeated fields append unless marked OverwriteList).
		/// </summary>
		public void Deserialize(byte[] message)
		{
			using (MemoryStream stream = new MemoryStream(message))
			{
				RuntimeTypeModel.Default.Deserialize(stream, this, GetType());
			}
		}
		#endregion

		#region Static Deserialization
		/// <summary>
		/// Reads a new message of type T. Null bytes, or bytes that cannot be read as T, give
		/// null (the failure is logged).
		/// </summary>
		public static T Deserialize<T>(byte[] message) where T : ProtobufMessage
		{
			if (message == null)
			{
				return null;
			}
			try
			{
				using (MemoryStream stream = new MemoryStream(message))
				{
					return (T)RuntimeTypeModel.Default.Deserialize(stream, null, typeof(T));
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarning("Could not deserialize " + typeof(T).FullName + ": " + ex.Message);
				return null;
			}
		}
		#endregion

		#region Merging
		/// <summary>
		/// Applies the patch to this message. Returns false, leaving a log, when the patch is null
		/// or Patch throws (for example for a patch of another type).
		/// </summary>
		public bool TryPatch(ProtobufMessage patchMessage)
		{
			if (patchMessage == null)
			{
				return false;
			}
			try
			{
				Patch(patchMessage);
				return true;
			}
			catch (Exception ex)
			{
				Debug.LogWarning("Could not patch " + GetType().FullName + " with " + patchMessage.GetType().FullName + ": " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Copies every protobuf member of the patch that is set: null references, empty lists and
		/// value-type defaults (0, false, the first enum value) are left out, so a patch carries only what it
		/// changes. A nested message is patched in place when this message already holds one of a
		/// compatible type; any other value replaces the current one. The patch must be of this
		/// message's type (or derived from it).
		/// </summary>
		protected virtual void Patch(ProtobufMessage patchMessage)
		{
			Type type = GetType();
			if (!type.IsInstanceOfType(patchMessage))
			{
				throw new ArgumentException("Patch of type " + patchMessage.GetType().FullName + " does not fit " + type.FullName);
			}
			if (ReferenceEquals(patchMessage, this))
			{
				return;
			}
			for (MetaType metaType = RuntimeTypeModel.Default[type]; metaType != null; metaType = metaType.BaseType)
			{
				foreach (ValueMember member in metaType.GetFields())
				{
					MetaFieldInfo field = new MetaFieldInfo(member);
					object value = field.GetValue(patchMessage);
					if (value == null || (value is System.Collections.ICollection && ((System.Collections.ICollection)value).Count == 0))
					{
						continue;
					}
					Type fieldType = field.GetFieldType();
					if (fieldType.IsValueType && value.Equals(Activator.CreateInstance(fieldType)))
					{
						continue;
					}
					ProtobufMessage current = field.GetValue(this) as ProtobufMessage;
					if (current != null && current.GetType().IsInstanceOfType(value))
					{
						current.Patch((ProtobufMessage)value);
					}
					else
					{
						field.SetValue(this, value);
					}
				}
			}
		}
		#endregion
	}
}

/*
 * Base for dictionary messages that Unity and protobuf-net both serialize as two parallel arrays.
 * Before either serializer writes, the dictionary is copied into keys and values. After either
 * reads, data is cleared and rebuilt from them, so data is the live form and the arrays only carry
 * it. InitSerializer registers the arrays as protobuf fields 1 and 2 and hooks the callbacks by
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DateTime = System.DateTime;
using ProtoBuf.Meta;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// Base class for protobuf dictionary messages.
    /// </summary>
    public abstract class ProtobufDictionary<K, V> : ProtobufMessage, ISerializationCallbackReceiver
    {
        [SerializeField]
        protected K[] keys;
        [SerializeField]
        protected V[] values;

        [SerializeField]
        public Dictionary<K, V> data = new Dictionary<K, V>();
		
		#region Constructors
		protected ProtobufDictionary() : base() { }
		#endregion
        
		#region Protobuf Serialization
		/// <summary>
		/// Inits the serializer. This is called by the template manager using reflection
		/// to avoid bleeding internal method to public.
		/// </summary>
		protected new static void InitSerializer(System.Type type, bool isDynamic)
		{
			RuntimeTypeModel model = RuntimeTypeModel.Default;
			MetaType metaType =  model.Add(type, true);
			// These names must match the callback method names below exactly; the empty strings
			// leave the other two callback slots unset.
			metaType.SetCallbacks("BeforeProtbufSerialize", string.Empty, string.Empty, "AfterProtobufDeserialize");
			ValueMember keyMember = metaType.AddField(1, "keys", typeof(K[]), typeof(K[]));
			ValueMember valueMember = metaType.AddField(2, "values", typeof(V[]), typeof(V[]));
			// OverwriteList makes a deserialized array replace the field rather than be appended
			// to.
			keyMember.OverwriteList = true;
			valueMember.OverwriteList = true;
			// DynamicType comes from the template attribute's IsDynamic and applies to values
			// only.
			valueMember.DynamicType = isDynamic;
		}
        #endregion
        
        #region Unity Serialization
        // For Unity serialization
        public void OnBeforeSerialize()
        {
            data.CopyTo(out keys, out values);
        }

        public void OnAfterDeserialize()
        {
            // Cleared first so entries from before deserialization do not survive alongside the
            // restored ones.
            this.data.Clear();
            this.data.CopyFrom<K, V>(this.keys, this.values);
        }
        #endregion
        
        #region Protobuf Serialization Callbacks
        protected void AfterProtobufDeserialize()
        {
            this.data.Clear();
            this.data.CopyFrom<K, V>(this.keys, this.values);
        }

        protected void BeforeProtbufSerialize()
        {
            data.CopyTo(out keys, out values);
        }
        #endregion

        #region Merging
        /// <summary>
        /// Applies each patch entry with Update; keys absent from the patch are left as they were.
        /// </summary>
        protected override void Patch(ProtobufMessage patchMessage)
        {
            var other = (patchMessage as ProtobufDictionary<K, V>);
            foreach (var kvp in other.data)
            {
                data.Update(kvp);
            }
        }
        #endregion
    }
}

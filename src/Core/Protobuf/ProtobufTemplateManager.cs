using System;
using System.Reflection;
using UnityEngine;
using Belsavel.Core.Protobuf;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Belsavel.Core.Protobuf
{
    public class ProtobufTemplateManager
    {
		#region Protobuf Serialization
		/// <summary>
		/// Inits the serialization for ProtobufMessage derived objects and certain IProtobufMessage objects.
		/// Reads attributes to auto-determine proper serialization fields for templated classes.
		/// </summary>
		// This function needs to be called at start up else Protobuf serialization
		// won't work for the template messages.
		public static void InitSerialization()
		{
			// Only types in this assembly are scanned, so templated messages defined elsewhere are
			// not registered.
			Assembly assembly = Assembly.GetAssembly(typeof(ProtobufTemplateManager));

            foreach (Type type in assembly.GetTypes())
            {
                object[] customAttributes = type.GetCustomAttributes(typeof(ProtoContractTemplate), true);
                // The type has the attribute
                if (customAttributes.Length > 0)
                {
					// The template's InitSerializer must be a non-public static method on the
					// direct base type; a deeper hierarchy is skipped with a warning.
					MethodInfo method = type.BaseType.GetMethod("InitSerializer", BindingFlags.NonPublic | BindingFlags.Static);
                    if (method == null)
                    {
                        Debug.LogWarning("BaseType for :" + type.FullName + " is not a template");
                        continue;
                    }

                    object[] attributes = type.GetCustomAttributes(false);
                    foreach (var attr in attributes)
                    {
                        if (attr.GetType() == typeof(ProtoMemberAttribute))
                        {
                            Debug.LogWarning("ProtoMember attribute found in class using ProtoContractTemplate. This field will be ignored.");
                            break;
                        }
                    }

                    // An explicit ProtoContract takes precedence, so the template is not applied
                    // to that type.
                    if (type.GetCustomAttributes(typeof(ProtoContractAttribute), true).Length > 0)
                    {
                        Debug.LogWarning("ProtoContract attribute found in class using ProtoContractTemplate. Template will not be applied.");
                        continue;
                    }
                    // Get the serialization class method.
                    ProtoContractTemplate protoContractAttribute = ((ProtoContractTemplate)customAttributes[0]);
					// Invoked with two arguments, so it only matches an InitSerializer taking a
					// type and a bool.
					method.Invoke(null, new object[]{type, protoContractAttribute.IsDynamic});
                }
            }
		}
        #endregion
    }
}

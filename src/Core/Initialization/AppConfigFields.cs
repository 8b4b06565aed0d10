/*
 * Holds the app config in a protobuf message and stores it as a base64 string in PlayerPrefs under
 * the key appconfig. In debug builds, initialization loads the saved string, or else re-encodes
 * the fields of an AppConfig prefab from Resources. When neither exists it falls back to
 * AppConfigDefaults. Save writes the current fields back.
 */
using UnityEngine;

using System;
using ProtoBuf;

using Belsavel.Core.Protobuf;

namespace Belsavel.Core.Initialization
{

    public class AppConfigFields : MonoBehaviour
    {
		public AppConfigFieldsMessage fields;
		
		protected AppConfigFields()
		{
		    fields = new AppConfigFieldsMessage();
		}
		            
        /// <summary>
        /// Called by AppConfig. In the event that the fields had previously been set, load them from cache.
        /// </summary>
        public void InitializeWithCustomSerializedFields() 
        {
            // Always null in non-debug builds, so those builds always start from the defaults.
            string base64CustomSerializedFields = GetCustomSerializedFields();

            if (string.IsNullOrEmpty(base64CustomSerializedFields))
            {
                SetupWithDefaultValues();
            }
            else
            {
                // A malformed saved string makes Convert.FromBase64String throw FormatException.
                byte[] customSerializedFields = Convert.FromBase64String(base64CustomSerializedFields);
                fields.Deserialize(customSerializedFields);
            }
        }

        public void Save()
        {
            string base64CustomSerializedFields = Convert.ToBase64String(fields.Serialize());
            PlayerPrefs.SetString("appconfig", base64CustomSerializedFields);
            // PlayerPrefs.Save writes to disk now, ahead of the quit that AppConfig performs right
            // after saving.
            PlayerPrefs.Save();
        }

        public static string GetCustomSerializedFields()
        {
            string base64CustomSerializedFields = null;

            if (Debug.isDebugBuild)
            {
                base64CustomSerializedFields = PlayerPrefs.GetString("appconfig", null);

                if (string.IsNullOrEmpty(base64CustomSerializedFields))
                {
                    GameObject g = (GameObject)Resources.Load("AppConfig");

                    if (g != null)
                    {
                        AppConfigFields appConfigFields = g.GetComponent<AppConfigFields>();
                        // The prefab's fields are re-encoded so that both sources reach the caller
                        // in the same base64 format.
                        base64CustomSerializedFields = Convert.ToBase64String(appConfigFields.fields.Serialize());
                    }
                }
            }

            return base64CustomSerializedFields;
        }
        
        void SetupWithDefaultValues()
        {
            fields.environment = AppConfigDefaults.DEFAULT_ENVIRONMENT;
            fields.gameName = AppConfigDefaults.DEFAULT_GAME_NAME;
            fields.gameBrand = AppConfigDefaults.DEFAULT_GAME_BRAND;
            fields.version = AppConfigDefaults.DEFAULT_VERSION;
            fields.points = AppConfigDefaults.DEFAULT_POINTS;
            fields.customDeviceIdentifier = string.Empty;
            fields.customConnectUrl = string.Empty;
        }
    }

    [Serializable]
    [ProtoContract]
    public class AppConfigFieldsMessage : ProtobufMessage
    {
        /// <summary>
        /// The member numbers define the stored byte layout. Changing them would misread configs
        /// already saved in PlayerPrefs.
        /// </summary>
        [ProtoMember(1)]
        public AppConfig.BuildEnvironment environment;

        [ProtoMember(2)]
        public string gameName;

        [ProtoMember(3)]
        public AppConfig.Brand gameBrand;

        [ProtoMember(4)]
        public string version;

        [ProtoMember(5)]
        public int points;

        [ProtoMember(6)]
        public string customDeviceIdentifier;

        [ProtoMember(7)]
        public string customConnectUrl;
    }

}

/*
 * Lazily creates a singleton whose properties read and write a protobuf fields message. The
 * message comes from a temporary AppConfigFields component made on first access, which loads saved
 * or default values and is then destroyed, while the reference to it is kept. Host and
 * ApiConnectUrl are derived from the environment and game name and cached after first use. In
 * debug builds, setting Environment saves the fields, clears the game context cache and quits.
 */
using UnityEngine;

using System;

namespace Belsavel.Core.Initialization
{

    public class AppConfig
    {
        public enum Brand 
        {
            BELSAVEL_STUDIOS
        };
        
        public enum BuildEnvironment 
        {
            LOCAL,
            DEV_QA,
            WORKING_QA,
            STAGING_QA,
            EXTERNAL_QA,
            PROD
        };

        /// <summary>
        /// Singleton instance of the app config
        /// </summary>
		public static AppConfig Instance
        {
			get
            {
				if (_instance == null) 
                {
					_instance = new AppConfig();
				}
				
                return _instance;
			}
		}

        public BuildEnvironment Environment
        {
            get
            {
                return AppConfigFieldsComponent.fields.environment;
            }

            set
            {
                // Outside debug builds the new value is dropped and only an error is logged.
                if (!Debug.isDebugBuild)
                {
                    Debug.LogError("Shouldn't be trying to hot swap app config on non-debug builds.");
                    return;
                }

                // The change reaches Host and ApiConnectUrl only after a restart, because their
                // cached values are not cleared here.
                AppConfigFieldsComponent.fields.environment = value;
                HandleAppConfigFieldsChanged();
            }
        }

        public string GameName
        {
            get
            {
                return AppConfigFieldsComponent.fields.gameName;
            }
        }

        public Brand GameBrand
        {
            get
            {
                return AppConfigFieldsComponent.fields.gameBrand;
            }
        }

        public string Version
        {
            get
            {
                return AppConfigFieldsComponent.fields.version;
            }

            set
            {
                // Unlike Environment, this setter neither checks for a debug build nor saves.
                AppConfigFieldsComponent.fields.version = value;
            }
        }

        public int Points
        {
            get
            {
                return AppConfigFieldsComponent.fields.points;
            }
        }

        public string CustomDeviceIdentifier
        {
            get
            {
                return AppConfigFieldsComponent.fields.customDeviceIdentifier;
            }
        }

        /// <summary>
        /// Base host (used to construct api connect url)
        /// </summary>
        public string Host
        {
            get
            {
                // The result is the game name followed by a per-environment domain. It is cached
                // once it is non-empty, and setting it to null or empty makes the next read derive
                // it again.
                if (string.IsNullOrEmpty(_host))
                {
                    switch (this.Environment)
                    {
                        case BuildEnvironment.LOCAL:
                            _host = this.GameName + ".me.corp.gamehost.example";
                            break;
                        case BuildEnvironment.DEV_QA:
                            _host = this.GameName + ".dev.qa.gamehost.example";
                            break;
                        case BuildEnvironment.WORKING_QA:
                            _host = this.GameName + ".working.qa.gamehost.example";
                            break;
                        case BuildEnvironment.STAGING_QA:
                            _host = this.GameName + ".staging.qa.gamehost.example";
                            break;
                        case BuildEnvironment.EXTERNAL_QA:
                            _host = this.GameName + ".external-qa.gamehost.example";
                            break;
                        case BuildEnvironment.PROD:
                            _host = this.GameName + ".gamestudio.example";
                            break;
                    }
                }

                return _host;
            }
            set
            {
                _host = value;
            }
        }

        public string ApiConnectUrl
        {
            get
            {
                // For LOCAL, a non-empty custom connect URL replaces the host, port 8888 is
                // appended, and the scheme is http. Every other environment uses https with Host.
                // Both forms end in /api.php.
                if (string.IsNullOrEmpty(_apiConnectUrl))
                {
                    var host = this.Host;

                    if (Environment == BuildEnvironment.LOCAL)
                    {
                        if (!string.IsNullOrEmpty(CustomConnectUrl))
                        {
                            host = CustomConnectUrl;
                        }

                        host = host + ":8888";
                    }

                    // Only LOCAL's development server on :8888 speaks plain HTTP.
                    _apiConnectUrl = (Environment == BuildEnvironment.LOCAL ? "http://" : "https://") + host + "/api.php";
                }

                return _apiConnectUrl;
            }
        }

        public bool HasCustomSerializedFields()
        {
            // Always false outside debug builds, because GetCustomSerializedFields returns null
            // there.
            return !string.IsNullOrEmpty(AppConfigFields.GetCustomSerializedFields());
        }

        private AppConfigFields AppConfigFieldsComponent
        {
            get
            {
                // ReferenceEquals skips Unity's overloaded null check, so the reference is still
                // seen as set after its GameObject is destroyed. Reading fields and calling Save
                // keep working through it.
                if (object.ReferenceEquals(_appConfigFields, null))
                {
                    GameObject go = new GameObject();
                    go.AddComponent<AppConfigFields>();
                    _appConfigFields = go.GetComponent<AppConfigFields>();
                    _appConfigFields.InitializeWithCustomSerializedFields();

                    // In the editor, Destroy is not allowed outside play mode, so DestroyImmediate
                    // is used there.
                    if (Application.isEditor)
                    {
                        GameObject.DestroyImmediate(go, true);
                    }
                    else
                    {
                        GameObject.Destroy(go);
                    }
                }

                return _appConfigFields;
            }
        }
            
        private string CustomConnectUrl
        {
            get
            {
                return AppConfigFieldsComponent.fields.customConnectUrl;
            }
        }

        private static AppConfig _instance;
        private string _host;
        private string _apiConnectUrl;
        private AppConfigFields _appConfigFields;

        /// <summary>
        /// When app config fields have changed, save them, clear the cache and quit the game
        /// </summary>
        void HandleAppConfigFieldsChanged()
        {
            AppConfigFieldsComponent.Save();
            
            // If no controller is in the scene, the cache clear is skipped but the quit still
            // happens.
            Core.GameContext.GameContextController gameContextController = (Core.GameContext.GameContextController)GameObject.FindObjectOfType(typeof(Core.GameContext.GameContextController));

            if (gameContextController != null)
            {
                gameContextController.DebugClearCache();
            }

            // Application.Quit has no effect in the editor, so there the app keeps running.
            Application.Quit();
        }
    }

}

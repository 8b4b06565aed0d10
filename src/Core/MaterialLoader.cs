/*
 * Loads a material by name through AssetManager on a coroutine hosted by a MaterialLoader
 * component that is added to the target object, then passes the result to a callback. The renderer
 * helper first gives a renderer with no material a shared default from Resources, then replaces it
 * once the load completes.
 */
using UnityEngine;
using System.Collections;

namespace Belsavel.Core
{
    public class MaterialLoader : MonoBehaviour
    {
        static Material _defaultClearMaterial;

        public static void LoadMaterialOnObjectWithRenderer(GameObject onObject, string materialName, MeshRenderer meshRenderer)
        {
            if (meshRenderer.material == null)
            {
                if (_defaultClearMaterial == null)
                {
                    // Loaded once and then shared by all later callers through the static field.
                    _defaultClearMaterial = Resources.Load("default_material") as Material;
                }
                meshRenderer.material = _defaultClearMaterial;
            }
            LoadMaterialOnObject (onObject, materialName, (Material material) => {
                meshRenderer.material = material;
            });
        }

        public static void LoadMaterialOnObject(GameObject onObject, string materialName, System.Action<Material> callback)
        {
            var materialLoader = onObject.GetOrAddComponent<MaterialLoader>();
            materialLoader.LoadMaterial(materialName, callback);
        }

        void LoadMaterial(string materialName, System.Action<Material> callback)
        {
            // The coroutine runs on this component, so it needs the object active and stops if the
            // object is disabled.
            StartCoroutine(LoadMaterialAsync(materialName, callback));
        }

        IEnumerator LoadMaterialAsync(string materialName, System.Action<Material> callback)
        {
            // The .mat extension is appended here, so callers pass the name without it.
            var request = AssetManager.Instance.LoadAsset(materialName + ".mat", true);
            
            yield return StartCoroutine(request);
            
            // On error the callback still runs, with null.
            Material material = null;
            if (string.IsNullOrEmpty(request.Error))
            {
                material = request.Asset<Material>();
            }

            if (callback != null)
            {
                callback(material);
            }
        }
    }
}

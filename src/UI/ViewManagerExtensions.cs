/*
 * Extension methods on ViewManager that obtain a view and hand it to a caller's callback. The view
 * comes from one of three places: a prefab instantiated under the manager's GameObject through
 * PrefabLoader, an existing child found by name, or a view taken back from an ElementRecycler.
 * Every path that obtains a view ends in ManageInstantiation, which registers the view with
 * ManageView and invokes the callback from a coroutine 0.1 seconds later. The AtWorldPoint and
 * AtScreenPoint variants wrap the callback so the view is first moved onto a point of the canvas.
 * The recycler and its hidden container are created on first use and stay on the manager's
 * GameObject.
 */
using System.Collections;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    public static class ViewManagerExtensions
    {
        /// <summary>
        /// Create a view from a prefab
        /// </summary>
        public static void Create<ComponentType>(this ViewManager viewManager, string prefabName, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            // The caller's callback is never invoked directly here. It is reached through
            // ManageInstantiation, so it fires 0.1 seconds after PrefabLoader hands back the
            // instance, or never if that instance is null.
            PrefabLoader.InstantiateOnObject(viewManager.gameObject, prefabName, 
                (viewInstance) => {
                    viewManager.ManageInstantiation<ComponentType>(viewInstance, prefabName, callback);
                });
        }

        /// <summary>
        /// Create a view from a prefab
        /// </summary>
        public static void Create(this ViewManager viewManager, string prefabName, PostViewCreationCallback<GameObject> callback)
        {
            // Same flow as the generic overload, but the callback receives the GameObject itself
            // rather than a component on it.
            PrefabLoader.InstantiateOnObject(viewManager.gameObject, prefabName, 
                (GameObject viewInstance) => {
                    viewManager.ManageInstantiation(viewInstance, prefabName, callback);
                });
        }

        /// <summary>
        /// Create a view above the specified worldPoint
        /// </summary>
        public static void CreateAtWorldPoint<ComponentType>(this ViewManager viewManager, string prefabName, Vector3 worldPoint, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            PrefabLoader.InstantiateOnObject(viewManager.gameObject, prefabName, 
                (viewInstance) => {
                    // Positioning happens inside the delayed callback. The view is moved after
                    // ManageView and the 0.1 second wait, immediately before the caller's callback
                    // sees it.
                    viewManager.ManageInstantiation<ComponentType>(viewInstance, prefabName, (instance) =>
                        {SetWorldPoint(viewManager.transform as RectTransform, instance.gameObject, worldPoint);
                        callback(instance);});
                });
        }

        /// <summary>
        /// Create a view above the specified worldPoint
        /// </summary>
        public static void CreateAtWorldPoint(this ViewManager viewManager, string prefabName, Vector3 worldPoint, PostViewCreationCallback<GameObject> callback)
        {
            PrefabLoader.InstantiateOnObject(viewManager.gameObject, prefabName, 
                (GameObject viewInstance) => {
                    viewManager.ManageInstantiation(viewInstance, prefabName, (GameObject instance) =>
                        {SetWorldPoint(viewManager.transform as RectTransform, instance, worldPoint);
                         callback(instance);});
                });
        }

        /// <summary>
        /// Create a view above the specified screenPoint
        /// </summary>
        public static void CreateAtScreenPoint<ComponentType>(this ViewManager viewManager, string prefabName, Vector3 screenPoint, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            PrefabLoader.InstantiateOnObject(viewManager.gameObject, prefabName, 
                (viewInstance) => {
                    // The screen point is used as given. Unlike the world-point path, there is no
                    // camera projection first.
                    viewManager.ManageInstantiation<ComponentType>(viewInstance, prefabName, (instance) =>
                        {SetScreenPoint(viewManager.transform as RectTransform, instance.gameObject, screenPoint);
                            callback(instance);});
                });
        }

        /// <summary>
        /// Create a view above the specified screenPoint
        /// </summary>
        public static void CreateAtScreenPoint(this ViewManager viewManager, string prefabName, Vector3 screenPoint, PostViewCreationCallback<GameObject> callback)
        {
            PrefabLoader.InstantiateOnObject(viewManager.gameObject, prefabName, 
                (GameObject viewInstance) => {
                    // instance is already a GameObject here, and its gameObject property returns
                    // that same object.
                    viewManager.ManageInstantiation(viewInstance, prefabName, (GameObject instance) =>
                        {SetScreenPoint(viewManager.transform as RectTransform, instance.gameObject, screenPoint);
                            callback(instance);});
                });
        }

        /// <summary>
        /// Maps a world position onto the canvas in two steps. Camera.main first projects it to
        /// screen pixels, then that pixel is cast onto the canvas plane using the canvas's
        /// worldCamera. For example, a world point that Camera.main sees at pixel (400, 300) ends
        /// up wherever pixel (400, 300) falls on the canvas.
        /// </summary>
        static void SetWorldPoint(RectTransform canvasRect, GameObject viewInstance, Vector3 worldPoint)
        {
            // canvasRect is the manager's transform cast to RectTransform. The manager must
            // therefore sit on a GameObject that has both a RectTransform and a Canvas.
            var canvas = canvasRect.GetComponent<Canvas>();
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, worldPoint);

            RectTransform rect = viewInstance.GetComponent<RectTransform>();
            Vector3 location;
            // When the screen ray misses the canvas plane, the call returns false and the view
            // keeps its current position. For a Screen Space Overlay canvas, worldCamera is null,
            // which this Unity call treats as the overlay case.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRect, screenPoint, canvas.worldCamera, out location)) {
                rect.position = location;
            }
        }

        /// <summary>
        /// Skips the world-to-screen projection done in SetWorldPoint. screenPoint goes straight
        /// into the canvas raycast, and its z component is dropped by the Vector3-to-Vector2
        /// conversion.
        /// </summary>
        static void SetScreenPoint(RectTransform canvasRect, GameObject viewInstance, Vector3 screenPoint)
        {
            var canvas = canvasRect.GetComponent<Canvas>();
            RectTransform rect = viewInstance.GetComponent<RectTransform>();
            Vector3 location;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRect, screenPoint, canvas.worldCamera, out location)) {
                rect.position = location;
            }
        }

        /// <summary>
        /// Sets up the view
        /// </summary>
        public static void FindOrCreate<ComponentType>(this ViewManager viewManager, string prefabName, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            // The lookup is keyed by prefabName, so a view counts as existing only if a child
            // instance is found under that name.
            var viewInstance = viewManager.GetChildInstance(prefabName);
            if (viewInstance == null) {
                // When nothing is found, the request falls back to a fresh instantiation with the
                // same callback.
                viewManager.Create<ComponentType>(prefabName, callback);
            } else {
                // Manage each segment of the instantiate
                viewManager.ManageInstantiation<ComponentType>(viewInstance, prefabName, callback);
            }
        }

        //------------------------------------

        static void ManageInstantiation<ComponentType>(this ViewManager viewManager, GameObject viewInstance, string instanceName, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            // A null instance is dropped without notice: neither ManageView nor the callback runs,
            // so a caller waiting on the callback gets nothing.
            if (viewInstance != null) {
                viewManager.ManageView(viewInstance, instanceName);
                // The component is fetched now, before the delay. If the view has no
                // ComponentType, the callback receives null.
                var component = viewInstance.GetComponent<ComponentType>();
                // The coroutine runs on the ViewManager. If that object is disabled or destroyed
                // within the 0.1 seconds, Unity stops the coroutine and the callback does not
                // fire.
                viewManager.StartCoroutine(DelayCallback(()=>callback(component)));
            }
        }

        static void ManageInstantiation(this ViewManager viewManager, GameObject viewInstance, string instanceName, PostViewCreationCallback<GameObject> callback)
        {
            if (viewInstance != null) {
                viewManager.ManageView(viewInstance, instanceName);
                viewManager.StartCoroutine(DelayCallback(()=>callback(viewInstance)));
            }
        }

        /// <summary>
        /// Waits 0.1 seconds of scaled game time, so while Time.timeScale is 0 the action waits
        /// until time resumes.
        /// </summary>
        static IEnumerator DelayCallback(System.Action delayedAction) {
            yield return new WaitForSeconds(0.1f);
            delayedAction();
        }

        //------------------------------------

        public static void ReuseOrCreate<ComponentType>(this ViewManager viewManager, string prefabName, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            // The prefab name doubles as the reuse identifier. Views stored under their prefab
            // name with StoreForReuse are therefore found by this overload.
            ReuseOrCreate(viewManager, prefabName, prefabName, callback);
        }

        public static void ReuseOrCreate<ComponentType>(this ViewManager viewManager, string prefabName, string reuseIdentifier, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            // Manage each segment of the instantiate
            var recycler = viewManager.GetRecycler();
            // A null result means nothing is stored under reuseIdentifier, and the request goes
            // down the normal creation path.
            var reusedView = recycler.GetReusableElement(reuseIdentifier);
            if (reusedView == null) {
                viewManager.Create<ComponentType>(prefabName, callback);
            } else {
                // A reused view skips PrefabLoader but still goes through ManageView and the 0.1
                // second delay. It is registered under prefabName, not reuseIdentifier.
                viewManager.ManageInstantiation<ComponentType>(reusedView, prefabName, callback);
            }
        }

        public static void ReuseOrCreateAtWorldPoint<ComponentType>(this ViewManager viewManager, string prefabName, Vector3 worldPoint, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            ReuseOrCreateAtWorldPoint(viewManager, prefabName, worldPoint, prefabName, callback);
        }

        public static void ReuseOrCreateAtWorldPoint<ComponentType>(this ViewManager viewManager, string prefabName, Vector3 worldPoint, string reuseIdentifier, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            var recycler = viewManager.GetRecycler();
            var reusedView = recycler.GetReusableElement(reuseIdentifier);
            if (reusedView == null) {
                // The creation path applies SetWorldPoint itself, so this branch adds no
                // positioning of its own.
                viewManager.CreateAtWorldPoint<ComponentType>(prefabName, worldPoint, callback);
            } else {
                // A reused view keeps whatever position it had when stored, so it is moved to
                // worldPoint before the caller's callback runs.
                viewManager.ManageInstantiation<ComponentType>(reusedView, prefabName, (instance) =>
                    {SetWorldPoint(viewManager.transform as RectTransform, instance.gameObject, worldPoint);
                    callback(instance.GetComponent<ComponentType>());});
            }
        }

        public static void ReuseOrCreateAtScreenPoint<ComponentType>(this ViewManager viewManager, string prefabName, Vector3 screenPoint, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            ReuseOrCreateAtScreenPoint(viewManager, prefabName, screenPoint, prefabName, callback);
        }

        public static void ReuseOrCreateAtScreenPoint<ComponentType>(this ViewManager viewManager, string prefabName, Vector3 screenPoint, string reuseIdentifier, PostViewCreationCallback<ComponentType> callback)
            where ComponentType : MonoBehaviour
        {
            var recycler = viewManager.GetRecycler();
            var reusedView = recycler.GetReusableElement(reuseIdentifier);
            if (reusedView == null) {
                viewManager.CreateAtScreenPoint<ComponentType>(prefabName, screenPoint, callback);
            } else {
                // As in the world-point case, the reused view is repositioned, here directly from
                // the screen point, before the callback.
                viewManager.ManageInstantiation<ComponentType>(reusedView, prefabName, (instance) =>
                    {SetScreenPoint(viewManager.transform as RectTransform, instance.gameObject, screenPoint);
                    callback(instance);});
            }
        }

        //------------------------------------

        public static void StoreForReuse(this ViewManager viewManager, GameObject viewForReuse, string reuseIdentifier)
        {
            // Goes through GetRecycler, so storing the first view also creates the recycler and
            // its container.
            var recycler = viewManager.GetRecycler();
            recycler.StoreElementForReuse(viewForReuse, reuseIdentifier);
        }

        //------------------------------------

        // Generic callback type
        public delegate void PostViewCreationCallback<ComponentType>(ComponentType component);

        /// <summary>
        /// Get the recycler component. If there is none yet, create one and make it a child of the ViewManager
        /// </summary>
        static ElementRecycler GetRecycler(this ViewManager viewManager)
        {
            // There is one recycler per ViewManager GameObject. Later calls find the component
            // added on the first call instead of adding another.
            var recycler = viewManager.GetComponent<ElementRecycler>();
            if (recycler == null) {
                recycler = viewManager.gameObject.AddComponent<ElementRecycler>();
                // Create a reusable element container game object and add it to the ViewManager game object
                var reuseableContainer = new GameObject("ReusableElements", typeof(RectTransform)).GetComponent<RectTransform>();
                // The container is inactive, so anything parented under it is inactive in the
                // hierarchy and is not rendered.
                reuseableContainer.gameObject.SetActive(false);
                // Passing false for worldPositionStays keeps the container's local transform
                // values instead of adjusting them to preserve its world position.
                reuseableContainer.transform.SetParent(viewManager.transform, false);

                // Tell the recycler about the container
                recycler.ReusableElementsContainer = reuseableContainer;
            }

            return recycler;
        }
    }
}

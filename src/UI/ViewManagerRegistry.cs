/*
 * Static access to ViewManager instances kept in the shared Registry<ViewManager>, with a cached
 * lookup of the manager named by MainViewManagerName.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    public class ViewManagerRegistry
    {
        public static string MainViewManagerName = "MainCanvas";

        static ViewManager _mainViewManager;
        public static ViewManager MainViewManager
        {
            get {
                // Unity's overloaded null check also treats a destroyed manager as null, so the
                // lookup reruns once the cached one is destroyed. While no manager is found, each
                // access logs a warning and returns null.
                if (_mainViewManager == null)
                {
                    _mainViewManager = NamedViewManager(MainViewManagerName);
                    if (_mainViewManager == null)
                    {
                        Debug.LogWarning("Main View manager doesn't exist yet!");
                    }
                }
                return _mainViewManager;
            }
        }

        public static void Register(ViewManager unregisteredViewManager)
        {
            Registry<ViewManager>.Instance.Register(unregisteredViewManager);
        }

        public static void Unregister(ViewManager registeredViewManager)
        {
            Registry<ViewManager>.Instance.Unregister(registeredViewManager);
        }

        public static ViewManager NamedViewManager(string viewManagerName)
        {
            return Registry<ViewManager>.Instance.NamedObject(viewManagerName);
        }
    }
}

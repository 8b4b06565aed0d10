/*
 * Wraps an object that is already loaded as a request finished from the start, so synchronous
 * bundle loads fit the same polling interface.
 */
using UnityEngine;

namespace Belsavel.Core
{
    public class AssetBundleLoadRequest : AssetLoadRequest
    {
        public AssetBundleLoadRequest(Object obj)
        {
            Obj = obj;
        }
        
        protected Object Obj { get; private set; }
        
        public override string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Always true, so a coroutine yielding on this request ends on its first MoveNext.
        /// </summary>
        public override bool IsFinished
        {
            get { return true; }
        }

        public override float Progress
        {
            get { return 1.0f; }
        }

        public override T Asset<T>()
        {
            return Obj as T;
        }
    }
}

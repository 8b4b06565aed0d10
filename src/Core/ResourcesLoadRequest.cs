/*
 * Wraps an object from Resources as a request that is already finished with no error; a missing
 * resource appears only as a null asset.
 */
using UnityEngine;

namespace Belsavel.Core
{
    public class ResourcesLoadRequest : AssetLoadRequest
    {
        protected Object obj;
        
        public ResourcesLoadRequest(Object obj)
        {
            this.obj = obj;
        }
        
        public override string Error
        {
            get { return null; }
        }
        
        public override bool IsFinished
        {
            get { return true; }
        }
        
        public override float Progress
        {
            get { return 1.0f; }
        }
        
        /// <summary>
        /// The as cast gives null for a wrong type.
        /// </summary>
        public override T Asset<T>()
        {
            return obj as T;
        }
    }
}

/*
 * Wraps Unity's AssetBundleRequest so an asynchronous bundle asset load can be polled or yielded
 * on through the AssetLoadRequest interface.
 */
using UnityEngine;

namespace Belsavel.Core
{
    public class AssetBundleAsyncLoadRequest : AssetLoadRequest
    {
        public AssetBundleAsyncLoadRequest(AssetBundleRequest request)
        {
            AssetRequest = request;
        }
        
        protected AssetBundleRequest AssetRequest { get; set; }
        
        /// <summary>
        /// Never reports an error; a failed load shows up only as a null asset.
        /// </summary>
        public override string Error
        {
            get { return null; }
        }

        public override bool IsFinished
        {
            get { return AssetRequest.isDone; }
        }

        public override float Progress
        {
            get { return AssetRequest.progress; }
        }

        /// <summary>
        /// The as cast gives null for a wrong type rather than throwing.
        /// </summary>
        public override T Asset<T>()
        {
            return AssetRequest.asset as T;
        }
    }
}

/*
 * Base type for the requests that asset loaders return, which a Unity coroutine can yield on until
 * it finishes. It comes with a ready-made failed request that carries an error message.
 */
using UnityEngine;
using System.Collections;

namespace Belsavel.Core
{
    public abstract class AssetLoadRequest : IEnumerator, IAsyncRequest
    {
        public abstract string Error { get; }
        public abstract bool IsFinished { get; }
        public abstract float Progress { get; }
        
        public abstract T Asset<T>() where T : class;
        
        protected AssetLoadRequest()
        {
        }
        
        public object Current
        {
            get { return null; }
        }
        
        /// <summary>
        /// The coroutine keeps waiting while the request is unfinished. Current is null, so each
        /// wait lasts one frame.
        /// </summary>
        public bool MoveNext()
        {
            return !IsFinished;
        }
        
        public void Reset()
        {
        }
    }
    
    /// <summary>
    /// Finished at once with a null asset, so callers must check Error to tell failure apart from a
    /// missing asset.
    /// </summary>
    public class AssetLoadRequestError : AssetLoadRequest
    {
        private string _errorMessage;
        
        public AssetLoadRequestError(string errorMessage)
        {
            _errorMessage = errorMessage;
        }

        public override T Asset<T>()
        {
            return null;
        }
        
        public override string Error
        {
            get { return _errorMessage; }
        }
        
        public override bool IsFinished
        {
            get { return true; }
        }

        public override float Progress
        {
            get { return 1.0f; }
        }
    }
}

using System.Collections;
using System.Collections.Generic;

namespace Belsavel.Core.Initialization
{
    /// <summary>
    /// Coroutine step that keeps yielding until each listed object reports success or failure; it
    /// removes finished entries from the list passed in.
    /// </summary>
    public class WaitForInitialization : IEnumerator
    {
        List<IInitializable> _initializables;

        public WaitForInitialization(List<IInitializable> initializables)
        {
            _initializables = initializables;
        }

        public bool MoveNext()
        {
            // Iterates backwards so RemoveAt does not shift entries that have not been checked
            // yet.
            for (int i = _initializables.Count - 1; i >= 0; i--)
            {
                if(_initializables[i].IsInitialized 
                || _initializables[i].InitializedFailed)
                {
                    _initializables.RemoveAt(i);
                }
            }

            // Returning false ends the wait; an empty list ends it on the first step.
            return (_initializables.IsEmpty() == false);
        }

        public void Reset() { }

        public object Current { get { return null; } }
    }
}

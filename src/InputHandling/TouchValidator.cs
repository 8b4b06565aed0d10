/*
 * Base check that accepts every point. Subclasses override IsTouchValid to reject touch positions,
 * and TouchInput consults every validator.
 */
using UnityEngine;

namespace Belsavel.InputHandling
{
    public abstract class TouchValidator : MonoBehaviour
    {
        public virtual bool IsTouchValid(Vector2 point)
        {
            return true;
        }
    }
}

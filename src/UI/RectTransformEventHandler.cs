using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Adding this component to an object with RectTransform will enable the handling of its RectTransform events
    /// </summary>
    public class RectTransformEventHandler : MonoBehaviour
    {
        /// <summary>
        /// The delegate fires only on a real change in size; moves or repeated calls at the same
        /// size are filtered out.
        /// </summary>
        public OnRectTransformDimensionsChangeDelegate onRectTransformDimensionsChangeDelegate;
        
        /// <summary>
        /// The initial rect is zero-sized, so the first call with any non-zero size fires.
        /// </summary>
        Rect _previousRect = new Rect();
        
        public void OnRectTransformDimensionsChange()
        {
            var rectTransform = (RectTransform)transform;
            var rect = rectTransform.rect;

            if(_previousRect.width != rect.width || _previousRect.height != rect.height)
            {
                if(onRectTransformDimensionsChangeDelegate != null)
                {
                    onRectTransformDimensionsChangeDelegate();
                }
            }
            _previousRect = rect;
        }
    }
}

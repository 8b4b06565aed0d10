using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.UI
{
    /// <summary>
    /// Implementation of ICollectionSpatialHandler for vertical scrolling CollectionView
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollSpatialHandler : MonoBehaviour, ICollectionSpatialHandler
    {
        ScrollRect _scrollRect;

        void Awake()
        {
            _scrollRect = gameObject.GetRequiredComponent<ScrollRect>();
        }

        public void MoveToIndex(int index, bool animated = false)
        {
            // An invalid index, or missing transforms, leaves both at 0, which scrolls to the left
            // and to the bottom.
            var normalizedPixelPositionX = 0.0f;
            var normalizedPixelPositionY = 0.0f;

            RectTransform rectContainer = _scrollRect.content;
            
            if(rectContainer != null && index >= 0 && index < rectContainer.childCount)
            {
                var tableElement = rectContainer.GetChild(index) as RectTransform;
                var scrollRectTransform = _scrollRect.transform as RectTransform;

                if(tableElement != null && rectContainer != null && scrollRectTransform != null)
                {
                    // ScrollRect Normalized Position is represented by 0..1 on each axis, value of the normalized position point in the frame. 0 being left (x) or bottom (y), and 1 being right (x) or top (y)
                    // However, there is another problem here since optimally, the actual element anchors should be based to relative to the rect content width (elem's parent)
                    // For now, we must ASSUME this, and use the offsets AS IF they were rendered from the top left as opposed to the center.
                    // Otherwise, we end up with weird perpendicular offsets.
                    var elementOffset = tableElement.offsetMin;
                    // Assumes the child offsets are measured from the content's top-left. A child
                    // 200 px in, with content 1000 wide and view 600, gives 200/400 = 0.5.
                    normalizedPixelPositionX = elementOffset.x / (rectContainer.rect.width - scrollRectTransform.rect.width); 
                    // The y value is flipped because 1 means the top. Content no taller than the
                    // view makes this divide by zero or less, and the clamp then sets the result.
                    normalizedPixelPositionY = 1.0f - ((-1)*tableElement.offsetMax.y) / (rectContainer.rect.height - scrollRectTransform.rect.height); 
                }
            }

            _scrollRect.horizontalNormalizedPosition = Mathf.Clamp(normalizedPixelPositionX, 0.0f, 1.0f);
            _scrollRect.verticalNormalizedPosition = Mathf.Clamp(normalizedPixelPositionY, 0.0f, 1.0f);
        }
    }
}

/*
 * Lays out a table as one row of cells of varying width, only some of which are live. Cumulative
 * cell widths are cached lazily and searched by bisection to find the columns under the view's
 * left and right edges. Two filler layout elements in the scroll content take up the width of the
 * cells before and after that visible range. ScrollX clamps the scroll position and writes it
 * through to the ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System;
using System.Linq;

namespace Belsavel.UI
{
    public class HorizontalTableView : TableViewBase
    {
        LayoutElement _leftScrollRectDynamicFiller;
        LayoutElement _rightScrollRectDynamicFiller;

        public float ScrollX
        {
            get
            {
                return _scrollX;
            }
            set
            {
                if(IsEmpty)
                {
                    return;
                }
                
                // The upper bound is the left edge of the last cell: widths 100, 150 and 200 give
                // 450 - 200 = 250.
                value = Mathf.Clamp(value, 0, GetScrollXForIndex(_cellSizes.Length - 1, true));
                if(_scrollX != value)
                {
                    _scrollX = value;
                    _requiresRefresh = true;
                    // Setting the ScrollRect here keeps its position in step with _scrollX.
                    float normalizedPosition = value / ScrollableWidth;
                    _scrollRect.horizontalNormalizedPosition = normalizedPosition;
                }
            }
        }

        public float GetScrollXForIndex(int index, bool above)
        {
            var scrollX = CalculateContentWidthToIndex(index);
            // With above set, the result is the cell's left edge; without it, the result is the
            // right edge.
            if(above)
            {
                scrollX -= _cellSizes[index].x;
            }
            return scrollX;
        }

        protected override void Awake()
        {
            base.Awake();

            _leftScrollRectDynamicFiller = CreateEmptyScrollRectDynamicFillerElement("LeftScrollRectDynamicFiller");
            _leftScrollRectDynamicFiller.transform.SetParent(_scrollRect.content, false);

            _rightScrollRectDynamicFiller = CreateEmptyScrollRectDynamicFillerElement("RightScrollRectDynamicFiller");
            _rightScrollRectDynamicFiller.transform.SetParent(_scrollRect.content, false);
        }
        
        protected override void UpdateScrollRectDynamicFillerElements()
        {
            float knownContentWidth = 0;
            for(int i = 0; i < _visibleCellRange.from; i++)
            {
                knownContentWidth += _cellSizes[i].x;
            }
            // With widths 100, 150, 200 and 120 and cells 1 to 2 visible, the left filler is 100
            // wide and the right filler is the content width minus 450.
            _leftScrollRectDynamicFiller.preferredWidth = knownContentWidth;

            for(int i = _visibleCellRange.from; i <= _visibleCellRange.Last(); i++)
            {
                knownContentWidth += _cellSizes[i].x;
            }
            var rightDynamicFillerWidth = _scrollRect.content.rect.width - knownContentWidth;
            _rightScrollRectDynamicFiller.preferredWidth = rightDynamicFillerWidth;
        }
        
        protected override Range CalculateCurrentVisibleCellRange()
        {
            var left = _scrollX;
            // The right edge is the scroll offset plus this view's own width.
            var right = _scrollX + (transform as RectTransform).rect.width;

            var startIndex = FindIndexOfColumnAtX(left);
            var endIndex = FindIndexOfColumnAtX(right);
            
            return new Range(startIndex, endIndex - startIndex + 1);
        }

        protected override float CalculateContentWidthToIndex(int index)
        {
            // _cleanCumulativeIndex is the last valid cache entry, or -1 when there is none.
            var currentContentWidth = _cleanCumulativeIndex >= 0 ? _cumulativeCellWidths[_cleanCumulativeIndex] : 0f;
            while(_cleanCumulativeIndex < index)
            {
                _cleanCumulativeIndex++;
                _cumulativeCellWidths[_cleanCumulativeIndex] = _cellSizes[_cleanCumulativeIndex].x + currentContentWidth;
                currentContentWidth = _cumulativeCellWidths[_cleanCumulativeIndex];
            }
            // If the cache already covers index, this reads a stored value. currentContentWidth
            // starts from the last cached total, so a resumed run continues from it.
            return _cumulativeCellWidths[index];
        }

        /// <summary>
        /// Every index maps to the same height, since all cells share one row.
        /// </summary>
        protected override float CalculateContentHeightToIndex(int index)
        {
            return TableContentHeight;
        }
        
        int FindIndexOfColumnAtX(float x)
        {
            return FindIndexOfColumnAtX(x, 0, _cumulativeCellWidths.Length - 1);
        }
        int FindIndexOfColumnAtX(float x, int startIndex, int endIndex)
        {
            // Returns the first column whose cumulative width is at least x. With cumulative
            // widths 100, 250 and 450 and x = 120, the search narrows to index 1, the cell
            // spanning 100 to 250.
            if(startIndex >= endIndex)
            {
                return startIndex;
            }
            
            var middleIndex = (startIndex + endIndex) / 2;
            // Each probe reads through the cache and fills it up to middleIndex if needed.
            if(CalculateContentWidthToIndex(middleIndex) >= x)
            {
                return FindIndexOfColumnAtX(x, startIndex, middleIndex);
            }
            return FindIndexOfColumnAtX(x, middleIndex + 1, endIndex);
        }
    }
}

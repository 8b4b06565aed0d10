using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Belsavel.Core;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Belsavel.UI
{
    public class VerticalTableView : TableViewBase
    {
        private LayoutElement _topScrollRectDynamicFiller;
		private LayoutElement _bottomScrollRectDynamicFiller;
		
		public float ScrollY
		{
			get
			{
				return _scrollY;
			}
			set
			{
                if (IsEmpty)
                {
                    return;
                }
				value = Mathf.Clamp( value, 0, GetScrollYForRow(_cellSizes.Length - 1, true) );
				if( _scrollY != value )
				{
					_scrollY = value;
					_requiresRefresh = true;
					
					float normalized = value / this.ScrollableHeight;
					_scrollRect.verticalNormalizedPosition = 1.0f - normalized;
				}
			}
		}
		
		// if before/above
		// |   |
		// |   |
		//  ---
		// |   |
		//
		// if !before/above
		//  ---
		// |   |
		// |   |
		//  ---
		public float GetScrollYForRow( int row, bool above )
		{
			float contentHeight = CalculateContentHeightToIndex( row );
			if( above )
				contentHeight -= _cellSizes[row].y;
			
			return contentHeight;
		}


        protected override void Awake()
        {
			base.Awake();
			
			_topScrollRectDynamicFiller = CreateEmptyScrollRectDynamicFillerElement("TopScrollRectDynamicFiller");
			_topScrollRectDynamicFiller.transform.SetParent(_scrollRect.content, false);

			_bottomScrollRectDynamicFiller = CreateEmptyScrollRectDynamicFillerElement("BottomScrollRectDynamicFiller");
			_bottomScrollRectDynamicFiller.transform.SetParent(_scrollRect.content, false);
        }

		
		protected override void UpdateScrollRectDynamicFillerElements()
		{
			float topFillerHeight = 0;
			for (int i = 0; i < _visibleCellRange.from; i++)
            {
                topFillerHeight += _cellSizes[i].y;
            }
            _topScrollRectDynamicFiller.preferredHeight = topFillerHeight;

            float filledHeight = topFillerHeight;
			for (int i = _visibleCellRange.from; i <= _visibleCellRange.Last(); i++)
			{
				filledHeight += _cellSizes[i].y;
			}

            float bottomFillerHeight = _scrollRect.content.rect.height - filledHeight;
            _bottomScrollRectDynamicFiller.preferredHeight = bottomFillerHeight;
        }

        protected override Range CalculateCurrentVisibleCellRange()
        {
            float rangeMin = _scrollY;
            float rangeMax = _scrollY + ((RectTransform)transform).rect.height;

            int startIndex = FindIndexOfRowAtY( rangeMin );
            int endIndex = FindIndexOfRowAtY( rangeMax );

            return new Range(startIndex, endIndex - startIndex + 1);
        }

        protected override float CalculateContentHeightToIndex(int index)
        {
            float heightSum = _cleanCumulativeIndex >= 0 ? _cumulativeCellHeights[_cleanCumulativeIndex] : 0;
            while (_cleanCumulativeIndex < index)
            {
                _cleanCumulativeIndex++;
                _cumulativeCellHeights[_cleanCumulativeIndex] = _cellSizes[_cleanCumulativeIndex].y + heightSum;
                heightSum = _cumulativeCellHeights[_cleanCumulativeIndex];
            }

            return _cumulativeCellHeights[index];
        }

		protected override float CalculateContentWidthToIndex(int index)
		{
			return this.TableContentWidth;
		}

        private int FindIndexOfRowAtY(float y)
        {
            return FindIndexOfRowAtY(y, 0, _cumulativeCellHeights.Length - 1);
        }
        private int FindIndexOfRowAtY(float y, int startIndex, int endIndex)
        {
            if ( startIndex >= endIndex ) 
			{
                return startIndex;
            }
            int middleIndex = ( startIndex + endIndex ) / 2;
            if ( CalculateContentHeightToIndex( middleIndex ) >= y )
            {
                return FindIndexOfRowAtY( y, startIndex, middleIndex );
            }
            return FindIndexOfRowAtY( y, middleIndex + 1, endIndex );
        }
    }
}

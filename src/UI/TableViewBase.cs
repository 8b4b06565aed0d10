using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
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
    [RequireComponent(typeof(ScrollRect))]
    public abstract class TableViewBase : MonoBehaviour
    {
        [Serializable]
        public class CellVisibilityChangeEvent : UnityEngine.Events.UnityEvent<int, bool>
        {
        }

        public CellVisibilityChangeEvent onCellVisibilityChanged;

        protected enum CellRange
        {
            FirstCell,
            LastCell
        }

		protected ITableViewDataSource _dataSource;
        protected bool _requiresReload = false;
		
		public ITableViewDataSource DataSource
		{
			get { return _dataSource; }
			set { _dataSource = value; _requiresReload = true; }
		}
		
		[SerializeField] private int _maxStoredReuseCellTypes = 2;

		public int MaxStoredReuseCellTypes
		{
			get { return _maxStoredReuseCellTypes; }
			set { _maxStoredReuseCellTypes = value; }
		}
		
		protected ScrollRect _scrollRect;
        protected Vector2[] _cellSizes = new Vector2[0];
		protected float[] _cumulativeCellHeights;
        protected float[] _cumulativeCellWidths;
        protected int _cleanCumulativeIndex;
        protected Dictionary<int, GameObject> _visibleCells = new Dictionary<int, GameObject>();
		protected Range _visibleCellRange = new Range( 0, 0 );
        protected OrderedDictionary<string, LinkedList<GameObject>> _reusableCells = new OrderedDictionary<string, LinkedList<GameObject>>();
        protected RectTransform _reusableCellContainer;

        protected float _scrollY = 0;
		
		protected float _scrollX = 0;

        protected bool _requiresRefresh = false;
		
	
        protected abstract Range CalculateCurrentVisibleCellRange();
		protected abstract void UpdateScrollRectDynamicFillerElements();
		protected abstract float CalculateContentHeightToIndex(int index);
		protected abstract float CalculateContentWidthToIndex(int index);


        public GameObject GetReusableCell(string reuseIdentifier)
        {
			LinkedList<GameObject> pool;
			
			if( _reusableCells.TryGetValue(reuseIdentifier, out pool) == false )
				return null;
			
			if( pool.Count == 0 )
				return null;
			
			GameObject go = pool.First.Value;
			pool.RemoveFirst();
			
			return go;
        }

		public bool IsEmpty { get; set; }
		
		public void ReloadData()
        {
			_cellSizes = new Vector2[ _dataSource.GetNumberOfCellsForTableView( this ) ];
            IsEmpty = _cellSizes.Length == 0;
            if (IsEmpty)
            {
                ClearAllCells();
                return;
            }
            _cumulativeCellHeights = new float[_cellSizes.Length];
            _cumulativeCellWidths = new float[_cellSizes.Length];
            _cleanCumulativeIndex = -1;

			for( int i = 0 ; i < _cellSizes.Length ; ++i )
    			_cellSizes[i] = _dataSource.GetSizeForCellInTableView( this, i );
			
			_scrollRect.content.sizeDelta = new Vector2(CalculateContentWidthToIndex(_cellSizes.Length-1), CalculateContentHeightToIndex(_cellSizes.Length-1));
			_requiresReload = false;
			StartCoroutine( DelayedRecalculate() );
        }

        public GameObject GetCellAtIndex(int index)
        {
            GameObject cell = null;
            _visibleCells.TryGetValue(index, out cell);

            return cell;
        }

		public Range VisibleCellRange
		{
			get
			{
				return _visibleCellRange;
			}
		}

        public void NotifyCellDimensionsChanged(int index)
        {
            Vector2 oldSize = _cellSizes[index];
            _cellSizes[index] = _dataSource.GetSizeForCellInTableView(this, index);

            _cleanCumulativeIndex = Mathf.Min(_cleanCumulativeIndex, index - 1);

            Vector2 newSize = _cellSizes[index];

            if (_visibleCellRange.Contains(index))
            {
                GameObject cell = GetCellAtIndex(index);
                cell.GetComponent<LayoutElement>().preferredHeight = newSize.y;
                cell.GetComponent<LayoutElement>().preferredWidth = newSize.x;
            }
            float heightDiff = newSize.y - oldSize.y;
            float widthDiff = newSize.x - oldSize.x;
            
            _scrollRect.content.sizeDelta = new Vector2(_scrollRect.content.sizeDelta.x + widthDiff, _scrollRect.content.sizeDelta.y + heightDiff);

            _requiresRefresh = true;
        }

        public float ScrollableHeight
        {
            get { return _scrollRect.content.rect.height - ((RectTransform)transform).rect.height; }
        }

        public float ScrollableWidth
        {
            get { return _scrollRect.content.rect.width - ((RectTransform)transform).rect.width; }
        }

		public float TableContentHeight
		{
			get
			{
				return _scrollRect.content.sizeDelta.y;
			}
		}

		public float TableContentWidth
		{
			get
			{
				return _scrollRect.content.sizeDelta.x;
			}
		}

		void Update() 
		{
			if ( _requiresReload )
				ReloadData();
		}
		
		void LateUpdate()
		{
            if (_requiresRefresh)
            {
                RefreshVisibleCells();
            }
		}

		void Start()
		{
			_scrollRect.onValueChanged.AddListener( ScrollViewValueChanged );
		}

        void OnDestroy()
        {
            _scrollRect.onValueChanged.RemoveListener(ScrollViewValueChanged);
        }

        public void ClearStoredCells()
        {
            _reusableCells.Clear();
            _reusableCellContainer.gameObject.DestroyAllChildren();
        }

        protected void ScrollViewValueChanged(Vector2 newScrollValue)
        {
            if (_dataSource == null || _requiresReload)
            {
                return;
            }

            float normalizedY = 1.0f - newScrollValue.y;
            _scrollY = normalizedY * ScrollableHeight;

            float normalizedX = newScrollValue.x;
            _scrollX = normalizedX * ScrollableWidth;

            _requiresRefresh = true;
        }

        private IEnumerator DelayedRecalculate()
        {
            yield return new WaitForEndOfFrame();
            RecalculateVisibleCellsFromScratch();
        }

        protected void RecalculateVisibleCellsFromScratch()
        {
            ClearAllCells();
            SetInitialVisibleCells();
        }

        protected void ClearAllCells()
        {
            while (_visibleCells.Count > 0)
            {
                HideCell(CellRange.FirstCell);
            }
            _visibleCellRange = new Range(0, 0);
        }

        protected virtual void Awake()
        {
            _scrollRect = GetComponent<ScrollRect>();

            _reusableCellContainer = new GameObject("ReusableCells", typeof(RectTransform)).GetComponent<RectTransform>();
            _reusableCellContainer.SetParent(transform, false);
            _reusableCellContainer.gameObject.SetActive(false);
        }

        protected void SetInitialVisibleCells()
        {
            Range range = CalculateCurrentVisibleCellRange();

            for (int i = 0; i < range.count; i++)
            {
                AddCell(range.from + i, CellRange.LastCell);
            }
            _visibleCellRange = range;

            UpdateScrollRectDynamicFillerElements();
        }


        protected void AddCell(int index, CellRange position)
        {
            if (index > _cellSizes.Length)
            {
                Debug.DebugBreak();
            }

            GameObject cell = _dataSource.GetCellForIndexInTableView(this, index);
            cell.transform.SetParent(_scrollRect.content, false);

            LayoutElement element = cell.GetComponent<LayoutElement>();
            if (element == null)
            {
                element = cell.gameObject.AddComponent<LayoutElement>();
            }

            Vector2 size = _cellSizes[index];
            element.preferredHeight = size.y;
            element.preferredWidth = size.x;

            _visibleCells[index] = cell;
            if (position == CellRange.LastCell)
            {
                // subtract one for bottom dynamic filler
                cell.transform.SetSiblingIndex(_scrollRect.content.childCount - 2);
            }
            else
            {
                // top dynamic filler should be first
                cell.transform.SetSiblingIndex(1);
            }

            onCellVisibilityChanged.Invoke(index, true);
        }
        protected void RefreshVisibleCells()
        {
            Range newRange = CalculateCurrentVisibleCellRange();

            int oldLastIndex = _visibleCellRange.Last();
            int newLastIndex = newRange.Last();

            if (newRange.from > oldLastIndex || newLastIndex < _visibleCellRange.from)
            {
                RecalculateVisibleCellsFromScratch();
                _requiresRefresh = false;
                return;
            }

            for (int i = _visibleCellRange.from; i < newRange.from; i++)
            {
                HideCell(CellRange.FirstCell);
            }

            for (int i = newLastIndex; i < oldLastIndex; i++)
            {
                HideCell(CellRange.LastCell);
            }

            for (int i = _visibleCellRange.from - 1; i >= newRange.from; i--)
            {
                AddCell(i, CellRange.FirstCell);
            }

            for (int i = oldLastIndex + 1; i <= newLastIndex; i++)
            {
                AddCell(i, CellRange.LastCell);
            }
            _visibleCellRange = newRange;

            UpdateScrollRectDynamicFillerElements();
			_requiresRefresh = false;
        }

        protected void HideCell(CellRange position)
		{
			int index = position == CellRange.LastCell ? _visibleCellRange.Last() : _visibleCellRange.from;

			GameObject cell = _visibleCells[index];
			StoreCellForReuse( cell );
			
            _visibleCells.Remove(index);
			_visibleCellRange.count--;
            if (position == CellRange.FirstCell)
            {
                _visibleCellRange.from++;
            }
            onCellVisibilityChanged.Invoke(index, false);
        }

        protected LayoutElement CreateEmptyScrollRectDynamicFillerElement(string name)
		{
			GameObject go = new GameObject( name, typeof(RectTransform), typeof(LayoutElement) );
			return go.GetComponent<LayoutElement>();
		}
		
		protected void StoreCellForReuse( GameObject cell )
		{
			string reuseIdentifier = cell.name;
			
			if( string.IsNullOrEmpty(reuseIdentifier) )
			{
				Destroy( cell.gameObject );
				return;
			}
			
			if( _reusableCells.ContainsKey( reuseIdentifier ) == false )
			{
				if( _reusableCells.Count == this.MaxStoredReuseCellTypes )
				{
					string firstKey = _reusableCells.GetOrderedKeys().GetFirst();
					LinkedList<GameObject> cells = _reusableCells[firstKey];
					_reusableCells.Remove( firstKey );
					foreach( GameObject go in cells ) Destroy( go );
				}

				_reusableCells.Add( reuseIdentifier, new LinkedList<GameObject>() );
			}
			
			_reusableCells[reuseIdentifier].AddLast( cell );
			cell.transform.SetParent(_reusableCellContainer, false);
		}
    }

    internal static class RangeExtensions
    {
        public static int Last(this Range range)
        {
            return range.from + range.count - 1;
        }
        public static bool Contains(this Range range, int num)
        {
            return num >= range.from && num < range.from + range.count;
        }
    }
}

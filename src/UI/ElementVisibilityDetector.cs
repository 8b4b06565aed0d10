/*
 * Tracks which children of a container overlap a boundary rect and reports the changes as arrays.
 * Update does nothing while the container's local position is unchanged and no layout rebuild is
 * pending. Otherwise it recaches the child rects if needed, moves the boundary into container
 * space, and marks each child 1 or 0 in ElementsVisibility and +1, -1 or 0 in
 * ElementsVisibilityDelta. A reader consumes the changes and then sets IsVisibilityDirty false,
 * which clears the deltas.
 */
using System;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Given a view component and a container, it uses its children's components, handling views visibily so repaint only happens with visible ones
    /// </summary>
    public class ElementVisibilityDetector : MonoBehaviour, IElementVisibilityDetector
    {
        private RectTransform _elementsContainer;
        private int _elementsCount;
        private RectTransform _visibilityBoundary;
               
        Vector3 _containerPosition = Vector3.zero;
        Rect _boundaryRect;
        
        /// <summary>
        /// Holds the child rects in container space, cached until IsLayoutDirty is set; that flag
        /// starts true, so the first Update allocates all the arrays.
        /// </summary>
        Rect[] _elementsRects = new Rect[0];
        int[] _elementsVisibility;
        int[] _elementsVisibilityDelta;

        bool _isVisibilityDirty;
        bool _isLayoutDirty = true;

        public RectTransform ElementsContainer { set { _elementsContainer = value; } }
        public RectTransform VisibilityBoundary { set { _visibilityBoundary = value; } }
        public int[] ElementsVisibility { get { return _elementsVisibility; } }
        public int[] ElementsVisibilityDelta { get { return _elementsVisibilityDelta; } }
        public bool IsVisibilityDirty
        {
            get
            {
                return _isVisibilityDirty;
            }
            set
            {
                _isVisibilityDirty = value;

                // Clearing the flag also zeroes the deltas, so each change is reported once.
                if(!_isVisibilityDirty)
                {
                    ResetVisibilityDelta();    
                }
            }
        }
        public bool IsLayoutDirty 
        {
            get
            {
                return _isLayoutDirty;
            }
            set
            {
                _isLayoutDirty = value;
            }
        }
        
        void Update()
        {
            // ElementsContainer and VisibilityBoundary must be set before the first Update.
            if(_containerPosition != _elementsContainer.localPosition || _isLayoutDirty)
            {
                _isVisibilityDirty = true;
            }
            else
            {
                return;
            }
            
            if(_isLayoutDirty)
            {
                UpdateElementsCount();
                _isLayoutDirty = false;
            }
            
            _containerPosition = _elementsContainer.localPosition;
            _boundaryRect = _visibilityBoundary.rect;
            // Shifts the boundary into container space, the space of the cached child rects: a
            // boundary at (-50, -100) with the container at (0, 300) becomes (-50, -400).
            _boundaryRect.position -= (Vector2)_containerPosition;

            ResetVisibilityDelta();
            // The flag stays false after the loop unless some child changed state, even though the
            // pass ran.
            _isVisibilityDirty = false;
            for(int i = 0; i < _elementsCount; i++)
            {
                if(IsVisible(_elementsRects[i]))
                {
                    if(_elementsVisibility[i] == 0)
                    {
                        _elementsVisibilityDelta[i] = 1;
                        _isVisibilityDirty = true;
                    }
                    _elementsVisibility[i] = 1;
                }
                else
                {
                    if(_elementsVisibility[i] == 1)
                    {
                        _elementsVisibilityDelta[i] = -1;
                        _isVisibilityDirty = true;
                    }
                    _elementsVisibility[i] = 0;
                }
            }
        }
        
        void UpdateElementsCount()
        {
            if(_elementsContainer != null)
            {
                _elementsCount = _elementsContainer.childCount;
            }
            else
            {
                _elementsCount = 0;
            }
            // Fresh arrays start at all zeros, so after a layout change every visible child
            // reports a +1 delta again.
            _elementsVisibility = new int[_elementsCount];
            _elementsVisibilityDelta = new int[_elementsCount];
            UpdateElementsRects();
        }
        
        void UpdateElementsRects()
        {
            _elementsRects = new Rect[_elementsCount];
            for(int i = 0; i < _elementsCount; i++)
            {
                var childTransform = _elementsContainer.GetChild(i) as RectTransform;
                var rect = childTransform.rect;
                // A child's rect is relative to its pivot; adding its local position puts the rect
                // in the container's space.
                rect.position += (Vector2)childTransform.localPosition;
                _elementsRects[i] = rect;
            }
        }

        private void ResetVisibilityDelta()
        {
            Array.Clear(_elementsVisibilityDelta, 0, _elementsCount);
        }

        bool IsVisible(Rect rect)
        {
            return _boundaryRect.Overlaps(rect);
        }
    }
}

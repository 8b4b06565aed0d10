/*
 * Fills a wrapping scroll list from a data provider. ReloadData keeps as many content children as
 * the wrap provider's allocation count, reuses the existing ones and loads the missing ones
 * through the element factory, binding each to a data index that wraps from the starting index.
 * Once that count is reached it waits a frame, initializes the ScrollRectWrap and raises
 * OnAllocationCompleteCallback. OnElementShow and OnElementHide bind and unbind the element
 * component with the selector and the callback subscriber.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using System;
using System.Collections;

namespace Belsavel.UI
{
    /// <summary>
    /// Implementation of ICollectionView for wrapped scrolling CollectionView
    /// </summary>
    [RequireComponent(typeof(ScrollRectWrap))]
    public class CollectionWrapView : MonoBehaviour, ICollectionView
    {
        ScrollRectWrap _scrollRectWrap;

        /// <summary>
        /// Callback triggered when the view has finished allocating itself (but possibly still loading new elements)
        /// </summary>
        public Action OnAllocationCompleteCallback = () => {};
        
        public RectTransform Content { get { return _scrollRectWrap.rootContent; } }

        ICollectionWrapViewDataProvider _wrapDataProvider;
        public ICollectionWrapViewDataProvider WrapDataProvider
        {
            get
            {
                return _wrapDataProvider;
            }
            set
            {
                _wrapDataProvider = value;
            }
        }
        
        /// <summary>
        /// Taken from a sibling component in Awake, or from an added ElementFactory when there is
        /// none; the DataProvider setter forwards the provider to it.
        /// </summary>
        private IElementFactory _elementFactory;

        void Awake()
        {
            _scrollRectWrap = GetComponent<ScrollRectWrap>();
            _elementFactory = GetComponent<IElementFactory>();
            if(_elementFactory == null)
            {
                _elementFactory = gameObject.AddComponent<ElementFactory>();
            }
        }

        /// <summary>
        /// Forces paging with easing forward
        /// </summary>
        public void PageForward()
        {
            _scrollRectWrap.PageForward();
        }

        /// <summary>
        /// Forces paging with easing back
        /// </summary>
        public void PageBack()
        {
            _scrollRectWrap.PageBack();
        }

        /// <summary>
        /// DataProvider is the only mandatory ICollectionView callback setting up the element factory
        /// </summary>
        public ICollectionViewDataProvider DataProvider
        {
            get
            {
                return _dataProvider;
            }
            set
            {
                _dataProvider = value;
                // The factory exists only after Awake, so a provider set before then is not
                // forwarded to it.
                if(_elementFactory != null)
                {
                    _elementFactory.DataProvider = _dataProvider;
                }
            }
        }

        /// <summary>
        /// Selectable element callback observer setup
        /// </summary>
        public IElementSelector ElementSelector { get; private set; }

        public ICollectionElementCallbackSubscriber ElementCallbackSubscriber { get; set; }
        
        ICollectionViewDataProvider _dataProvider;

        public void ReloadData()
        {
            if(DataProvider == null)
            {
                Debug.LogError("CollectionView requires a data provider implementing IDataProvider interface.");
                return;
            }
            
            // Returning here also keeps the modulo by the element count below from dividing by
            // zero.
            if(DataProvider.GetElementsCount() == 0)
            {
                return;
            }
            
            // The allocation count and starting index come from the wrap provider, which must be
            // set before reloading; only the element count and names come from DataProvider.
            var elementsAllocatedCount = _wrapDataProvider.GetAllocatedElementsCount();
            var startingElementIndex = MathUtils.Wrap(_wrapDataProvider.GetStartingElementIndex(), 0, DataProvider.GetElementsCount());

            // This count is shared by the reuse loop and the load callbacks. With an allocation
            // count of zero, neither loop runs and no completion coroutine starts.
            var numHasAllocated = 0;

            // Extra children beyond the allocation count are destroyed. Destroy is deferred, so
            // they still count in childCount; the reuse loop below stops at the allocation count.
            for(int i = Content.childCount - 1; i >= elementsAllocatedCount; i--)
            {
                var child = Content.GetChild(i);
                Destroy(child.gameObject);
            }
            
            // Children kept here are rebound in place rather than reloaded: with 5 elements and
            // starting index 3, children 0 to 4 get indices 3, 4, 0, 1 and 2.
            for(int i = 0; i < Math.Min(Content.childCount, elementsAllocatedCount); i++)
            {
                var index = (startingElementIndex + i) % DataProvider.GetElementsCount();
                var element = Content.GetChild(i).gameObject;
                element.name = index.ToString();
                OnElementShow(index, element);
                numHasAllocated++;
                // Completion is triggered when the count is reached.
                if(numHasAllocated >= elementsAllocatedCount)
                {
                    StartCoroutine(DelayedOnAllocationComplete());
                }
            }

            // This loop starts at the current child count, so it loads only the shortfall and does
            // not run when children were destroyed above.
            for(int i = Content.childCount; i < elementsAllocatedCount; i++)
            {
                // The prefab name is looked up by the shown index, wrapped from the starting offset.
                var index = (startingElementIndex + i) % DataProvider.GetElementsCount();
                var elementName = DataProvider.GetElementName(index);
                // Each iteration declares its own index, so every load callback binds the index it
                // was started with. All callbacks increment the same numHasAllocated, so
                // completion starts when the last one brings the count up, whatever order they
                // arrive in.
                _elementFactory.LoadElement(elementName, delegate(GameObject loadedElement) 
                {
                    loadedElement.name = index.ToString();
                    // Passing false keeps the element's local layout values instead of preserving
                    // its world position.
                    loadedElement.transform.SetParent(Content, false);
                    OnElementShow(index, loadedElement);
                    numHasAllocated++;
                    if(numHasAllocated >= elementsAllocatedCount)
                    {
                        StartCoroutine(DelayedOnAllocationComplete());
                    }
                });
            }
        }

        public void ReloadIndex(int index)
        {
        }
        
        IEnumerator DelayedOnAllocationComplete()
        {
            // Notify the world we've done the initial allocation so the container can prepare itself
            yield return null;
            // Runs one frame after the last element is bound, and passes the starting index
            // exactly as the wrap provider returns it, not the wrapped value that ReloadData uses.
            _scrollRectWrap.Initialize(DataProvider.GetElementsCount(), _wrapDataProvider.GetStartingElementIndex());
            OnAllocationCompleteCallback();
        }
        
        public void OnElementHide(int elementId, GameObject element)
        {
            CleanupElementComponent(element.GetComponent<ICollectionViewElement>(), elementId);
        }
        
        public void OnElementShow(int elementId, GameObject element)
        {
            SetupElementComponent(element.GetComponent<ICollectionViewElement>(), elementId);
        }

        /// <summary>
        /// Does nothing for elements without an ICollectionViewElement. Otherwise it sets the
        /// index, then registers the element with the selector and then with the subscriber.
        /// </summary>
        private void SetupElementComponent(ICollectionViewElement element, int elementId)
        {
            if(element == null)
            {
                return;
            }
            
            element.Index = elementId;
            if(ElementSelector != null)
            {
                // The cast yields null for elements that are not ISelectableElement, and that null
                // is passed on.
                ElementSelector.SetupSelectionObject(element as ISelectableElement);
            }
            
            if(ElementCallbackSubscriber != null)
            {
                ElementCallbackSubscriber.OnSetupElement(element);
            }
        }
        
        /// <summary>
        /// Undoes SetupElementComponent in reverse order: the subscriber first, then the selector.
        /// </summary>
        void CleanupElementComponent(ICollectionViewElement element, int elementId)
        {
            if(element == null)
            {
                return;
            }
            
            if(ElementCallbackSubscriber != null)
            {
                ElementCallbackSubscriber.OnCleanupElement(element);
            }
            
            if(ElementSelector != null)
            {
                ElementSelector.CleanupSelectionObject(element as ISelectableElement);
            }
        }
    }
}

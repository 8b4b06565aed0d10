using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.UI
{
	/// <summary>
	/// Implementation of ICollectionView for a scrolling list or grid: one child of the scroll
	/// content per data index, in index order. ReloadData puts a stand-in in each slot at once; the
	/// elements are loaded from their prefabs once the view is active, each replacing its stand-in
	/// and being set up (selection first, then the callback subscriber). When all are in place the
	/// ICollectionViewCallbackSubscriber components on this object are told, a frame later.
	/// </summary>
	[RequireComponent(typeof(ScrollRect))]
	public class CollectionView : MonoBehaviour, ICollectionView
	{
		private ScrollRect _scrollRect;
		private IElementFactory _elementFactory;
		private IElementSelector _elementSelector;
		private ICollectionSpatialHandler _spatialHandler;
		private ICollectionViewDataProvider _dataProvider;
		private bool _initialized;

		/// <summary>
		/// Per index: the element, or its stand-in until loaded; the prefab name; whether loaded.
		/// </summary>
		private GameObject[] _slots = new GameObject[0];
		private string[] _slotNames = new string[0];
		private bool[] _slotLoaded = new bool[0];

		/// <summary>
		/// Raised by each ReloadData, so loads started by an earlier one are thrown away.
		/// </summary>
		private int _reloadVersion;
		private bool _loadPending;
		private int _loadsInFlight;

		public ICollectionViewDataProvider DataProvider
		{
			get
			{
				return _dataProvider;
			}
			set
			{
				Initialize();
				_dataProvider = value;
				_elementFactory.DataProvider = value;
			}
		}

		public ICollectionElementCallbackSubscriber ElementCallbackSubscriber { get; set; }

		public IElementSelector ElementSelector
		{
			get
			{
				Initialize();
				return _elementSelector;
			}
		}

		public ICollectionSpatialHandler SpatialHandler
		{
			get
			{
				Initialize();
				return _spatialHandler;
			}
		}

		private RectTransform Content
		{
			get { return _scrollRect.content != null ? _scrollRect.content : (RectTransform)transform; }
		}

		void Awake()
		{
			Initialize();
		}

		/// <summary>
		/// Run from Awake, or from the first call made before Awake (an object still inactive).
		/// The factory, selector and spatial handler on this object are used, or defaults added.
		/// </summary>
		private void Initialize()
		{
			if (_initialized)
			{
				return;
			}
			_initialized = true;

			_scrollRect = GetComponent<ScrollRect>();

			_elementFactory = GetComponent<IElementFactory>();
			if (_elementFactory == null)
			{
				_elementFactory = gameObject.AddComponent<ElementFactory>();
			}

			_elementSelector = GetComponent<IElementSelector>();
			if (_elementSelector == null)
			{
				_elementSelector = gameObject.AddComponent<ElementSelector>();
			}
			_elementSelector.ElementsContainer = Content;

			_spatialHandler = GetComponent<ICollectionSpatialHandler>();
			if (_spatialHandler == null)
			{
				_spatialHandler = gameObject.AddComponent<ScrollSpatialHandler>();
			}
		}

		/// <summary>
		/// Rebuilds the slots from the data provider. An element already loaded at an index keeps
		/// its place when the index still names the same prefab, and is cleaned up and set up again;
		/// every other child of the content is removed.
		/// </summary>
		public void ReloadData()
		{
			Initialize();
			if (DataProvider == null)
			{
				Debug.LogError("CollectionView requires a data provider implementing IDataProvider interface.");
				return;
			}

			_reloadVersion++;
			_loadsInFlight = 0;

			for (int i = 0; i < _slots.Length; i++)
			{
				if (_slotLoaded[i] && _slots[i] != null)
				{
					OnElementHide(_slots[i]);
				}
			}

			int count = DataProvider.GetElementsCount();
			var slots = new GameObject[count];
			var slotNames = new string[count];
			var slotLoaded = new bool[count];

			for (int i = 0; i < count; i++)
			{
				slotNames[i] = DataProvider.GetElementName(i);
				if (i < _slots.Length && _slotLoaded[i] && _slots[i] != null && _slotNames[i] == slotNames[i])
				{
					slots[i] = _slots[i];
					slotLoaded[i] = true;
				}
			}

			// Children not kept (old elements, stand-ins, placeholders from the prefab) are
			// unparented before Destroy, so the content holds only the new slots at once.
			var content = Content;
			for (int i = content.childCount - 1; i >= 0; i--)
			{
				var child = content.GetChild(i).gameObject;
				if (System.Array.IndexOf(slots, child) < 0)
				{
					RemoveChild(child);
				}
			}

			for (int i = 0; i < count; i++)
			{
				if (slots[i] == null)
				{
					slots[i] = _elementFactory.GetStandin(i);
				}
				slots[i].transform.SetParent(content, false);
				slots[i].transform.SetSiblingIndex(i);
			}

			_slots = slots;
			_slotNames = slotNames;
			_slotLoaded = slotLoaded;

			for (int i = 0; i < count; i++)
			{
				if (_slotLoaded[i])
				{
					OnElementShow(i, _slots[i]);
				}
			}

			_loadPending = true;
		}

		/// <summary>
		/// Cleans up and sets up again the element at the index; an index still showing its
		/// stand-in is set up when its element arrives.
		/// </summary>
		public void ReloadIndex(int index)
		{
			if (index < 0 || index >= _slots.Length || !_slotLoaded[index] || _slots[index] == null)
			{
				return;
			}

			OnElementHide(_slots[index]);
			OnElementShow(index, _slots[index]);
		}

		void Update()
		{
			if (_loadPending)
			{
				_loadPending = false;
				LoadElements();
			}
		}

		private void LoadElements()
		{
			int version = _reloadVersion;
			for (int i = 0; i < _slots.Length; i++)
			{
				if (!_slotLoaded[i])
				{
					int index = i;
					_loadsInFlight++;
					_elementFactory.LoadElement(_slotNames[i], delegate(GameObject loadedElement)
					{
						OnElementLoaded(version, index, loadedElement);
					});
				}
			}

			if (_loadsInFlight == 0)
			{
				StartCoroutine(NotifyLayoutComplete(version));
			}
		}

		private void OnElementLoaded(int version, int index, GameObject loadedElement)
		{
			if (version != _reloadVersion)
			{
				RemoveChild(loadedElement);
				return;
			}

			var standin = _slots[index];
			loadedElement.name = index.ToString();
			loadedElement.transform.SetParent(Content, false);
			loadedElement.transform.SetSiblingIndex(index);

			var size = DataProvider.GetElementSize(index);
			var layoutElement = loadedElement.GetOrAddComponent<LayoutElement>();
			layoutElement.preferredWidth = size.width;
			layoutElement.preferredHeight = size.height;

			RemoveChild(standin);
			_slots[index] = loadedElement;
			_slotLoaded[index] = true;
			OnElementShow(index, loadedElement);

			_loadsInFlight--;
			if (_loadsInFlight == 0)
			{
				StartCoroutine(NotifyLayoutComplete(version));
			}
		}

		/// <summary>
		/// Waits a frame so the layout can settle on the new children.
		/// </summary>
		private IEnumerator NotifyLayoutComplete(int version)
		{
			yield return null;

			if (version != _reloadVersion)
			{
				yield break;
			}

			foreach (var subscriber in GetComponents<ICollectionViewCallbackSubscriber>())
			{
				subscriber.OnCollectionLayoutComplete(this);
			}
		}

		private static void RemoveChild(GameObject child)
		{
			child.transform.SetParent(null, false);
			Destroy(child);
		}

		private void OnElementShow(int elementId, GameObject element)
		{
			var collectionElement = element.GetComponent<ICollectionViewElement>();
			if (collectionElement == null)
			{
				return;
			}

			collectionElement.Index = elementId;
			_elementSelector.SetupSelectionObject(collectionElement as ISelectableElement);

			if (ElementCallbackSubscriber != null)
			{
				ElementCallbackSubscriber.OnSetupElement(collectionElement);
			}
		}

		private void OnElementHide(GameObject element)
		{
			var collectionElement = element.GetComponent<ICollectionViewElement>();
			if (collectionElement == null)
			{
				return;
			}

			if (ElementCallbackSubscriber != null)
			{
				ElementCallbackSubscriber.OnCleanupElement(collectionElement);
			}

			_elementSelector.CleanupSelectionObject(collectionElement as ISelectableElement);
		}
	}
}

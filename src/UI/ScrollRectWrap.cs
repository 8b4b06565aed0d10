using System.Collections;
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
	/// <summary>
	/// Pages a ring of elements under rootContent, one element at a time. A page eases the content
	/// sideways by one element width, then moves the element that went out of view to the other
	/// end and puts the content back, so the children keep their slots while the data index each
	/// one shows moves on: the CollectionWrapView on this object hides the element's old index and
	/// shows its new one.
	/// </summary>
	public class ScrollRectWrap : MonoBehaviour
	{
		private const float kPageDuration = 0.25f;

		public RectTransform rootContent;

		private int _elementsCount;
		/// <summary>
		/// The data index shown by the first child.
		/// </summary>
		private int _firstElementIndex;
		private bool _initialized;
		private bool _isPaging;

		/// <summary>
		/// Called once the elements are allocated, with the data count and the index the first
		/// child shows (wrapped into the count).
		/// </summary>
		public void Initialize(int elementsCount, int startingElementIndex)
		{
			_elementsCount = elementsCount;
			_firstElementIndex = elementsCount > 0 ? MathUtils.Wrap(startingElementIndex, 0, elementsCount) : 0;
			_initialized = true;
		}

		/// <summary>
		/// Brings the next index in, from the far end; ignored before Initialize or while a page
		/// is still easing.
		/// </summary>
		public void PageForward()
		{
			Page(1);
		}

		public void PageBack()
		{
			Page(-1);
		}

		private void Page(int direction)
		{
			if (!_initialized || _isPaging || _elementsCount == 0 || rootContent == null || rootContent.childCount == 0)
			{
				return;
			}

			StartCoroutine(PageCoroutine(direction));
		}

		private IEnumerator PageCoroutine(int direction)
		{
			_isPaging = true;

			var firstChild = rootContent.GetChild(0) as RectTransform;
			float step = firstChild != null ? firstChild.rect.width : 0f;
			Vector2 start = rootContent.anchoredPosition;
			Vector2 target = start - new Vector2(direction * step, 0f);

			// Eased in and out over the page duration.
			float elapsed = 0f;
			while (elapsed < kPageDuration)
			{
				elapsed += Time.deltaTime;
				float t = Mathf.Clamp(elapsed / kPageDuration, 0f, 1f);
				t = t * t * (3f - 2f * t);
				rootContent.anchoredPosition = start + (target - start) * t;
				yield return null;
			}

			rootContent.anchoredPosition = start;
			Wrap(direction);

			_isPaging = false;
		}

		private void Wrap(int direction)
		{
			var wrapView = GetComponent<CollectionWrapView>();
			int lastSlot = rootContent.childCount - 1;

			Transform moved;
			int oldIndex;
			int newIndex;
			if (direction > 0)
			{
				moved = rootContent.GetChild(0);
				oldIndex = _firstElementIndex;
				_firstElementIndex = (_firstElementIndex + 1) % _elementsCount;
				newIndex = (_firstElementIndex + lastSlot) % _elementsCount;
				moved.SetAsLastSibling();
			}
			else
			{
				moved = rootContent.GetChild(lastSlot);
				oldIndex = (_firstElementIndex + lastSlot) % _elementsCount;
				_firstElementIndex = (_firstElementIndex - 1 + _elementsCount) % _elementsCount;
				newIndex = _firstElementIndex;
				moved.SetAsFirstSibling();
			}

			moved.name = newIndex.ToString();
			if (wrapView != null)
			{
				wrapView.OnElementHide(oldIndex, moved.gameObject);
				wrapView.OnElementShow(newIndex, moved.gameObject);
			}
		}
	}
}

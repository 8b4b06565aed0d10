using System;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// An automatic queue manager on the Unity main thread that supports prioritization.
	/// Automatically processes the item added to its queue from the front of the queue
	/// based on priority.
	/// </summary>
	public class PriorityQueueManager<TQueueableItemType> : QueueManager<TQueueableItemType>
	where TQueueableItemType : IQueueableCommand, IComparable<TQueueableItemType>
	{
		public override void AddItemToQueue(TQueueableItemType item)
		{
			base.AddItemToQueue(item);
			// Sorted ascending by CompareTo after every add. List.Sort is unstable, so items that
			// compare equal may not keep insertion order.
			_queue.Sort();
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// An automatic queue manager on the Unity main thread.
	/// Automatically processes the items added to its queue.
	/// </summary>
	public class QueueManager<TQueueableItemType> : MonoBehaviour
		where TQueueableItemType :
	    IQueueableCommand
	{
		/// <summary>
		/// The queue containing commands (actions) to be run by the QueueManager.
		/// </summary>
		protected List<TQueueableItemType> _queue;
		
		/// <summary>
		/// If <c>true</c>, the queue manager has begun processing its queue.
		/// If <c>false</c>, the queue manager has no commands to run in it's queue,
		/// but may still have a command running that will respond back to it.
		/// </summary>
		private bool _queueProcessBegan = false;
		
		private void Awake()
		{
			// Created here, so calls made before Awake, or after OnDestroy sets the list to null,
			// throw.
			_queue = new List<TQueueableItemType>();
			_queueProcessBegan = false;
		}

		private void OnDestroy()
		{
			_queue.Clear();
			_queue = null;
		}

		/// <summary>
		/// Adds an item to the queue.
		/// </summary>
		/// <param name='item'>
		/// An item that implements IQueueablCommand interface.
		/// </param>
		public virtual void AddItemToQueue(TQueueableItemType item)
		{
			_queue.Add(item);
		}
		
		/// <summary>
		/// Processes the first item in the queue, but only if the queue process has not started.
		/// </summary>
		public void ProcessFirst()
		{
			// Stops repeated calls from starting a second processing chain while one is running.
			if (!_queueProcessBegan)
			{
				_queueProcessBegan = true;
				ProcessNextPrivate();	
			}
		}
		
		/// <summary>
		/// Processes the next command in the queue.
		/// </summary>
		public virtual void ProcessNext()
		{
			// This runs the next item whether or not ProcessFirst started a chain.
			ProcessNextPrivate();
		}
		
		private void ProcessNextPrivate()
		{
			if (_queue.Count > 0)
			{
				// ProcessNext is the item's completion callback. The item is removed from index 0
				// before Process runs.
				TQueueableItemType item = CurrentItem;
				_queue.RemoveAt(0);
				item.Process(ProcessNext);
			}
			else
			{
				// An empty queue ends the chain. Items added later wait for the next ProcessFirst.
				_queueProcessBegan = false;
			}
		}
		
		/// <summary>
		/// Gets the number of items in queue.
		/// </summary>
		/// <value>
		/// The number of items remaining in the queue.
		/// (Testing utility function used by the unit tests)
		/// </value>
		public int Count
		{
			get
			{
				return _queue.Count;
			}
		}
		
		/// <summary>
		/// Returns the item at the first index of the queue.
		/// </summary>
		/// <value>
		/// Returns the item at the first index of the queue.
		/// (Testing utility function used by the unit tests)
		/// </value>
		protected TQueueableItemType CurrentItem
		{
			get
			{
				// Read only after checking that the queue is not empty.
				return _queue.GetFirst();
			}
		}
	}
}

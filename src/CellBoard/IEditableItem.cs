using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// An object on the board that the edit views move, rotate, buy, store and sell.
	/// </summary>
	public interface IEditableItem
	{
		int ItemId { get; }

		/// <summary>
		/// The transform the edit views follow on screen.
		/// </summary>
		Transform ObjectTransform { get; }

		bool CanStoreEditableItem();
		bool CanRotateEditableItem();
		bool CanSellEditableItem();

		void RotateEditableItem();

		/// <summary>
		/// True when the item went to storage.
		/// </summary>
		bool StoreEditableItem();

		void SellEditableItem();

		/// <summary>
		/// Whether the item may be placed where it stands now.
		/// </summary>
		bool IsItemPlacementValid();

		/// <summary>
		/// Places a new item on the board (buying it, or taking it out of storage). True when
		/// placed.
		/// </summary>
		bool AddItem();
	}
}

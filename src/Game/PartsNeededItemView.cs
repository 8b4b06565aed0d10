/*
 * Shows one constructable part as a tile. The controller loads the prefab under a parent object
 * and builds a PartsNeededItemViewConfig from the part. The view turns that config into image,
 * quantity, locked and completed states. Refresh can run again after Part is replaced, but only
 * once the prefab has loaded and set _view; Dismiss destroys the loaded object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class PartsNeededItemViewConfig
	{
		public bool		isLocked;
		public bool		needsParts;
		public bool		showAmountOwned;
		public int		amountNeeded;
		public int		amountOwned;
		public int		minLevel;

		public string imageName;
	}
	
	public class PartsNeededItemView : MonoBehaviour, IConfigurable<PartsNeededItemViewConfig>
	{
		[SerializeField]
		private Image		_itemImage;
		[SerializeField]
		private FontController _quantityLabel;
		[SerializeField]
		private FontController _lockedLabel;
		[SerializeField]
		private RectTransform	_completedImage;
		[SerializeField]
		private RectTransform	_lockedContainer;
		[SerializeField]
		private RectTransform	_normalContainer;
	
		public void Configure(PartsNeededItemViewConfig config)
		{
			_itemImage.AsyncLoadSprite(config.imageName);
			// The completed marker shows once the part has enough quantity.
			_completedImage.gameObject.SetActive(!config.needsParts);
			
			_lockedContainer.gameObject.SetActive(config.isLocked);
			_normalContainer.gameObject.SetActive(!config.isLocked);
			
			// With showAmountOwned set, 3 owned of 5 needed reads "3/5"; otherwise only the needed
			// count, "5", is shown.
			if (config.showAmountOwned)
			{
				_quantityLabel.text = string.Format("{0}/{1}", config.amountOwned, config.amountNeeded);
			}
			else
			{
				_quantityLabel.text = config.amountNeeded.ToString();
			}
			
			if (config.isLocked)
			{
				_lockedLabel.text = "Level " + config.minLevel;
			}
		}
	}
	
	public class PartsNeededItemViewController : IPoolableViewController
	{
		GameObject			_parentObject;
		ConstructablePart	_part;
		
		PartsNeededItemView	_view;
		string _prefabName;

		public PartsNeededItemViewController(GameObject inParent, ConstructablePart inPart, string prefabName)
		{
			_parentObject = inParent;
			_part = inPart;
			_prefabName = prefabName;
		}
		
		public ConstructablePart Part
		{
			get { return _part; }
			set { _part = value; }
		}

		public void Present()
		{
			ShowView();
		}

		void ShowView()
		{
				PrefabLoader.InstantiateOnObject(_parentObject, _prefabName, o => {
				
				_view = o.GetComponent<PartsNeededItemView>();
			
				Refresh();
					
				_parentObject.RemoveComponent<PrefabLoader>();
				});
		}
		
		public	void	Refresh()
		{
			// Builds a fresh config from the part on each call; isLocked is the inverse of
			// IsUnlocked.
			_view.Configure(new PartsNeededItemViewConfig {
				isLocked = !_part.IsUnlocked,
				minLevel = _part.MinLevel,
				imageName = Thumbnail,
				amountNeeded = AmountNeeded,
				amountOwned = AmountOwned,
				needsParts = NeedsParts,
				showAmountOwned = ShowAmountOwned
			});
		}

		public void Dismiss()
		{
			if (_view != null)
			{
				UnityEngine.Object.Destroy(_view.gameObject);
				_view = null;
			}
		}
		
		public bool NeedsParts
		{
			// True while the part lacks enough quantity, which keeps the completed marker hidden.
			get { return !_part.HasEnoughQuantity; }
		}

		public string Thumbnail
		{
			get {
				 // Requires the part id to resolve in the item list to an entry with a
				 // CellBoardItem.
				 return Singleton<AppItemList>.Instance.LoadById(_part.PartId).CellBoardItem.thumbnail;
			}
		}
		
		public int AmountNeeded
		{
			get { return _part.QuantityNeeded; }
		}
		
		public	int	AmountOwned
		{
			get { return _part.QuantityOwned; }
		}
		
		public bool ShowAmountOwned
		{
			// Currency parts show only the amount needed, not an owned/needed ratio.
			get { return !_part.IsCurrency; }
		}
	}
}

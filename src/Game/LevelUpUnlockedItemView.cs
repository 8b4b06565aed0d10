/*
 * Shows one unlocked reward item in the level-up dialog. Its controller builds a config that sets
 * the name, thumbnail and buy-button visibility, or hides the cell's parent. A buy press goes back
 * to that controller with the stored item id.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;


namespace Belsavel.Game
{
    /// <summary>
    /// Plain data built in LevelUpUnlockedItemViewController.ReloadData; controller must be set
    /// even when hidden, because Configure uses it in both branches.
    /// </summary>
    public class LevelUpUnlockedItemViewConfig
    {
        public bool isHidden;
        public string itemName;
        public string imageName;
        public bool buyIsShown;
        public int itemId;
        public LevelUpUnlockedItemViewController controller;
    }

    public class LevelUpUnlockedItemView : MonoBehaviour, IConfigurable<LevelUpUnlockedItemViewConfig>
    {
#pragma warning disable 649
        [SerializeField]
        FontController _nameText;
        
        [SerializeField]
        UnityEngine.UI.Image _itemImage;

        [SerializeField]
        UnityEngine.UI.Button _buyButton;
#pragma warning restore 649

        LevelUpUnlockedItemViewController _controller;

        int _itemId;

        public void Configure(LevelUpUnlockedItemViewConfig config)
        {
            _controller = config.controller;
            if (config.isHidden == false)
            {
                _controller.ShowParent(true);
                _buyButton.gameObject.SetActive(config.buyIsShown);
                _nameText.text = config.itemName;
                _itemImage.AsyncLoadSprite(config.imageName);
                // A hidden config leaves _itemId at its previous value.
                _itemId = config.itemId;
            }
            else
            {
                _controller.ShowParent(false);
            }            
        }

        /// <summary>
        /// Raises the buy button pressed event.
        /// </summary>
        public void OnBuyButtonPressed()
        {
            // Depends on Configure having run, since _controller is set only there.
            _controller.OnBuyButtonPressed(_itemId);
        }
    }
}

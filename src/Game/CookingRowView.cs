/*
 * One row of the cooking recipe list, showing a craft's name, yield, cooking time, income and
 * image, together with its lock and discovery state. Configure picks which of the unlocked, learn
 * and locked containers to show. It bases this on the player level, whether the recipe is known,
 * and whether the recipe's discovery craft is currently on the board. The toggle can only be
 * selected when the row is not locked and the craft allows selection. Toggle changes report to the
 * collection's selection callback and, when switched on, to the controller.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Audio;

namespace Belsavel.Game {
  public class CookingRowViewConfig {
    public CookingCollectionViewController controller;
    public AppCraftMessage craftMessage;
  }

  public class CookingRowView : MonoBehaviour, IConfigurable<CookingRowViewConfig>, ICollectionViewElement, ISelectableElement {
    [SerializeField]
    FontController
      _nameLabel,
      _quantityLabel,
      _timeLabel,
      _costLabel,
      _lockedLabel;

    [SerializeField]
    Image
      _ingredientsOwnedImage,
      _recipeImage;

    [SerializeField]
    GameObject
      _unlockedContainer, 
      _lockedContainer,
      _disabledContainer,
      _learnContainer,
      _currencyContainer;

    [SerializeField]
    Toggle
      _toggle;

    AppCraftMessage _craftMessage;
    CookingCollectionViewController _controller;

    #region ICollectionViewElement implementation
    public int Index { get; set; }
    #endregion

    #region ISelectableElement implementation
    bool _selected;

    public bool Selected {
      get {
        return _selected;
      }
      set {
        _selected = value;
        _toggle.SetIsOn(_selected);
      }
    }

    public ElementSelectionCallback OnElementSelected { get; set; }
    #endregion

    #region IConfigurable implementation
    public void Configure(CookingRowViewConfig config) {
      _controller = config.controller;
      _craftMessage = config.craftMessage;
      _nameLabel.text = _craftMessage.Name;
      _quantityLabel.text = string.Format("{0}", _craftMessage.Yield);

      _timeLabel.text = TimeUtils.FormatShortTimeString(_craftMessage.Maturity);

      // The currency container is hidden for crafts with no income.
      if (_craftMessage.Income > 0) {
        _currencyContainer.gameObject.SetActive(true);
        _costLabel.text = string.Format("{0}", _craftMessage.Income);
      } else {
        _currencyContainer.gameObject.SetActive(false);
      }

      bool isUnlocked = _craftMessage.IsUnlocked();
      // True only when the craft is both unlocked and all of its ingredients are in storage.
      bool hasRecipes = _craftMessage.CanCraft();
      bool discovered = DiscoveryManager.Instance.IsKnownRecipe(_craftMessage.BaseCraft.craftId);
      bool discoveryCraftInProgress = false;

      // A discovery craft only counts as in progress while some board cell holds it, and this is
      // only checked for recipes that are not yet known.
      AppCraftMessage discoveryCraft = DiscoveryManager.Instance.DiscoveryCraftForRecipe(_craftMessage.BaseCraft.craftId);
      if (!discovered && discoveryCraft != null) {
        discoveryCraftInProgress = DiscoveryManager.Instance.IsInProgress(discoveryCraft.BaseCraft.craftId);
      }

      // Exactly one container ends up active. An unlocked, known recipe shows unlocked; an
      // unlocked, unknown recipe shows learn, or locked while its discovery is running; a recipe
      // below the level shows locked.
      _unlockedContainer.SetActive(isUnlocked && discovered);
      _learnContainer.SetActive(isUnlocked && !discovered && !discoveryCraftInProgress);
      _lockedContainer.SetActive(!isUnlocked || discoveryCraftInProgress);
      // Reads the locked container's state that was just set, so this line must come after those
      // SetActive calls.
      _toggle.interactable = !_lockedContainer.activeSelf && config.craftMessage.IsSelectionEnabled;

      _disabledContainer.SetActive( !config.craftMessage.IsSelectionEnabled );
      _ingredientsOwnedImage.gameObject.SetActive(hasRecipes);

			// Assumes the craft has a product item; without one, ProductItemMessage is null.
			_recipeImage.AsyncLoadSprite( _craftMessage.ProductItemMessage.CellBoardItem.thumbnail );
      if (_lockedContainer.activeSelf) {
        // A running discovery takes priority; otherwise the craft's minimum level is formatted
        // into the level-locked string.
        if (!discovered && discoveryCraftInProgress != false) {
          _lockedLabel.text = AppSharedStrings.DiscoveryInProgressString;
        } else {
          _lockedLabel.text = string.Format(AppSharedStrings.ItemLockedLevelString, _craftMessage.BaseCraft.minLevel);
        }
      }
    }
    #endregion

    public void Cleanup() {

    }

    public void OnToggleValueChanged(bool enabled) {
      if (!_toggle.WasTouched()) {
        return;
      }
      
      // The sound only plays when a selection callback is attached.
      if (OnElementSelected != null) {
        OnElementSelected(this, enabled);
        AudioController.Instance.PlaySFX("sfx_toggle_recipe.ogg");
      }
      
      // Only switching the toggle on notifies the controller, which passes the row index to
      // CookingViewController.OnCraftTapped.
      if (enabled) {
        _controller.OnElementSelected(this.Index);
      }
    }
  }
}

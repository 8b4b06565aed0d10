/*
 * Drives the cooking dialog's widgets from a CookingViewController. Configure reads the
 * controller's state and switches panels and buttons on or off. OnViewShowBegin passes the
 * collection view and ingredient container to the controller. The controller then builds its child
 * controllers and calls Configure again through its Refresh. The button handlers only forward taps
 * to the controller. The view registers with ViewShowHideHelper in Awake and unregisters in
 * OnDestroy, so show events reach OnViewShowBegin while the object lives.
 */
using System;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
  public class CookingView : MonoBehaviour, IConfigurable<CookingViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
  {
    [SerializeField]private RectTransform _ingredientContainer;
    [SerializeField]private CookingCollectionView _collectionView;
    [SerializeField]private GameObject _noRecipeSelected;
    [SerializeField]private GameObject _recipeSelected;
    [SerializeField]private Button _cookingButton;
    [SerializeField]private Button _learnButton;
    [SerializeField]private Button _mixButton;
    [SerializeField]private GameObject _learnTimeView;
    [SerializeField]private FontController _learnCostText;
    [SerializeField]private FontController _learnTimeText;
    [SerializeField]private GameObject _haveIngredientsContainer;
    [SerializeField]private GameObject _needIngredientsContainer;
    [SerializeField]private Button _instantCookButton;
    [SerializeField]private FontController _instantCookCostLabel;
		[SerializeField] private Button _closeButton;

    /// <summary>
    /// Set by Configure. OnViewShowBegin and every tap handler use it, so Configure must run before
    /// the dialog is shown or tapped.
    /// </summary>
    private CookingViewController _controller;

    private void Awake()
    {
      // GetOrAddComponent adds the helper when it is absent, so the subscription cannot fail for a
      // missing component.
      this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
    }

    private void OnDestroy()
    {
      GetComponent<ViewShowHideHelper>().Unsubscribe(this);
    }

    public void Configure(CookingViewController controller)
    {
      _controller = controller;

      // With no craft selected, only the recipe panels are switched and the method returns, so the
      // close button's state is set only on the selected path.
      if (_controller.IsCraftSelected == false)
      {
        ShowRecipeViews (false);
        return;
      }

      ShowRecipeViews (true);

      // When the craft can be performed, exactly one of learn, mix or cook is shown. An unknown
      // recipe takes priority over the mix check.
      if (_controller.CanPerformCraft())
      {
        _haveIngredientsContainer.gameObject.SetActive (true);
        _needIngredientsContainer.gameObject.SetActive (false);

        if (_controller.IsKnownRecipe() == false)
        {
          _mixButton.gameObject.SetActive (false);
          _cookingButton.gameObject.SetActive (false);
          _learnButton.gameObject.SetActive (true);
          _learnTimeView.SetActive(true);
          // The cost and time come from the discovery craft; both show 0 when the controller finds
          // none.
          _learnCostText.text = _controller.GetDiscoveryCost().ToString();
          _learnTimeText.text = TimeUtils.FormatShortTimeString(_controller.GetDiscoveryTime());

        }
        else if (_controller.IsMixedIngredientCraft())
        {
          _mixButton.gameObject.SetActive (true);
          _cookingButton.gameObject.SetActive (false);
          _learnButton.gameObject.SetActive (false);
          _learnTimeView.SetActive(false);
        }
        else
        {
          _mixButton.gameObject.SetActive (false);
          _cookingButton.gameObject.SetActive (true);
          _learnButton.gameObject.SetActive (false);
          _learnTimeView.SetActive(false);
        }
      }
      else 
      {
        _haveIngredientsContainer.gameObject.SetActive (false);
        _needIngredientsContainer.gameObject.SetActive (true);
        // When ingredients are lacking, the label shows the summed buy-now cost of all parts, for
        // example 3 and 5 give 8.
        _instantCookCostLabel.text = _controller.GetCraftPerformCost().ToString();
      }

			_closeButton.gameObject.SetActive (_controller.ShouldShowCloseButton);
    }


    #region IViewShowBeginSubscriber implementation

    public void OnViewShowBegin(GameObject view)
    {
      // The collection controller is built first; PresentIngredientViewControllers then triggers a
      // Refresh that calls Configure again.
      _controller.PresentCollectionViewController(_collectionView);
      _controller.PresentIngredientViewControllers (_ingredientContainer);
    }

    #endregion

    void ShowRecipeViews(bool show)
    {
      // If either panel is unassigned, neither is toggled, rather than toggling only one.
      if (_noRecipeSelected == null || _recipeSelected == null) {
        return;
      }
      _noRecipeSelected.gameObject.SetActive (!show);
      _recipeSelected.gameObject.SetActive (show);
    }

    /// <summary>
    /// Cook and mix both call PerformCraft, so the two buttons start the same craft; only their
    /// visibility differs.
    /// </summary>
    public void OnCookButtonTapped ()
    {
      _controller.PerformCraft ();
    }

    public void OnMixButtonTapped ()
    {
      _controller.PerformCraft ();
    }

    public void OnGetIngredientButtonTapped ()
    {
      _controller.GetMissingIngredient ();
    }

    public void OnInstantCookButtonTapped ()
    {
      _controller.PurchasePartsForCraft ();
    }

    public void OnLearnButtonTapped ()
    {
      _controller.LearnTapped ();
    }

  }
}

/*
 * Dialog content that announces a newly learned recipe. The controller must be supplied through
 * Configure before Start, which throws otherwise. Start copies the image, name, cooking time,
 * yield, income and experience from the controller into the widgets. Pressing close routes back to
 * the controller, which hides the dialog.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game {
  public class CookingRecipeLearnedView : MonoBehaviour, IConfigurable<CookingRecipeLearnedViewController> {

    private CookingRecipeLearnedViewController _controller;

    [SerializeField]
    Image _recipeImage;
    
    [SerializeField]
    FontController _recipeNameText;
    
    [SerializeField]
    FontController _cookingTimeText;
    
    [SerializeField]
    FontController _servingAmountText;
    
    [SerializeField]
    FontController _coinRewardText;

    [SerializeField]
    FontController _expRewardText;
    
    public void Configure( CookingRecipeLearnedViewController controller ) {
      _controller = controller;
    }
    
    void Start() {
      if (_controller == null) throw new UnassignedReferenceException();
      
      _recipeImage.AsyncLoadSprite( _controller.RecipeImage );
      _recipeNameText.text = _controller.RecipeName;
      _cookingTimeText.text = TimeUtils.FormatShortTimeString(_controller.RecipeTime);
      // Shows the yield with an x prefix; for example, 4 becomes "x4".
      _servingAmountText.text = "x" + _controller.RecipeQuantity.ToString();
      _coinRewardText.text = _controller.RecipeIncome.ToString();
      _expRewardText.text = _controller.RecipeExp.ToString();
    }
    
    public void OnClosePressed () {
      _controller.CloseDialog ();
    }
  }
}

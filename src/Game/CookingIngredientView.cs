/*
 * Shows one recipe ingredient as an owned/needed count, an icon and a hidden selection mark.
 * Configure is the only entry point, and it sets everything from a plain config object. The count
 * uses the insufficient colour while owned is below needed. For example, 2 owned of 3 needed shows
 * "2/3" in the insufficient colour, while 3 of 3 uses the sufficient colour.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
  public class CookingIngredientViewConfig {
    public int quantityNeeded;
    public int quantityOwned;
    public string imageName;
  }

  public class CookingIngredientView : MonoBehaviour, IConfigurable<CookingIngredientViewConfig> {
    [SerializeField]
    FontController
      _quantityLabel;

    [SerializeField]
    Image
      _ingredientImage;

    [SerializeField]
    Image
      _selectionMarkImage;

    [SerializeField]
    Color
      _sufficientQuantityColor,
      _insufficientQuantityColor;

    public void Configure( CookingIngredientViewConfig config ) {
      int needed = config.quantityNeeded;
      int owned = config.quantityOwned;
      string thumbnail = config.imageName;
      
      _quantityLabel.text = owned.ToString() + "/" + needed.ToString();
      if (owned < needed) {
        _quantityLabel.color = _insufficientQuantityColor;
      } else {
        _quantityLabel.color = _sufficientQuantityColor;
      }

			_ingredientImage.AsyncLoadSprite( thumbnail );
      _selectionMarkImage.gameObject.SetActive(false);
    }
  }
}

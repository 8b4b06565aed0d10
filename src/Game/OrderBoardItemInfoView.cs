/*
 * The controller stores itself in the config, and Configure keeps it. The cook button handler
 * forwards to that controller's CookRecipe, so Configure must run before the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class OrderBoardItemInfoView : MonoBehaviour, IConfigurable<OrderBoardItemInfoViewConfig>
    {
        [SerializeField]
        private Image _recipeImage;

        [SerializeField]
        private FontController _recipeLabel;

        OrderBoardItemInfoViewController _controller;

        public void Configure(OrderBoardItemInfoViewConfig config)
        {
            _controller = config.controller;
        }

        // used as an event receiver with button
        public void OnCookButtonPressed()
        {
            _controller.CookRecipe();
        }
    }
}

/*
 * Binds a pooled floating-text view to a controller. Configure copies the controller's text and
 * optional image into the UI and starts a one-shot tween. When the tween finishes, it asks the
 * controller to dismiss the view. OnStore drops the controller reference when the view goes back
 * into the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.UI
{
	/// <summary>
	/// Displays a floating text with an optional image, plays a one-shot tween and then
	/// asks its controller to dismiss it.
	/// </summary>
	public class FloatingTextView : MonoBehaviour, IRecyclable, IConfigurable<IFloatingTextViewController> 
	{
        [SerializeField]
        private FontController _floatingText;

        [SerializeField]
        private Image _floatingCurrencyImage;

        [SerializeField]
        private TweenController _tweenController;

        private IFloatingTextViewController _controller;

			public void Configure(IFloatingTextViewController controller)
			{
                _controller = controller;

                _floatingText.text = controller.Text;
                if(controller.Image != null)
                {
                    _floatingCurrencyImage.AsyncLoadSprite(controller.Image);
                }

                // The completion handler reads the _controller field when it runs, not the
                // argument passed here.
                _tweenController.PlayOneShot(delegate()
                {
                    _controller.DismissFloatingText();
                });
			}

			public void OnReuse()
			{

			}

			public void OnStore()
			{
                _controller = null;
			}
		}
}

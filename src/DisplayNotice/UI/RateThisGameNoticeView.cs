/*
 * Fills the rate-this-game dialog from its message, setting texts and images only for non-empty
 * fields whose references are assigned, and forwards Rate to the controller kept from Configure.
 */
using UnityEngine;


using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.DisplayNotice.UI {
  public class RateThisGameNoticeViewConfig {
    public RateThisGameNoticeViewController controller;
    public RateThisGameNoticeMessage message;
  }

  public class RateThisGameNoticeView : MonoBehaviour, IConfigurable<RateThisGameNoticeViewConfig> {
    [SerializeField]
    FontController headerText;
    [SerializeField]
    FontController bodyText;
    [SerializeField]
    FontController buttonText;
    [SerializeField]
    UnityEngine.UI.Image characterImage;
    [SerializeField]
    UnityEngine.UI.Image backgroundImage;

    /// <summary>
    /// Set by Configure; Rate needs it, so Configure must run first.
    /// </summary>
    RateThisGameNoticeViewController _controller;

    public void Configure(RateThisGameNoticeViewConfig config) {
      RateThisGameNoticeMessage m = config.message;
      _controller = config.controller;
      
      // An empty field leaves the prefab's existing text.
      if(!string.IsNullOrEmpty(m.headerText) && headerText != null)
        headerText.text = m.headerText;
      
      if(!string.IsNullOrEmpty(m.text) && bodyText != null)
        bodyText.text = m.text;

      if(!string.IsNullOrEmpty(m.buttonText) && buttonText != null)
        buttonText.text = m.buttonText;

      // The message's image field feeds the character image.
      if(!string.IsNullOrEmpty(m.image) && characterImage != null)
        characterImage.AsyncLoadSprite(m.image);

      if(!string.IsNullOrEmpty(m.backgroundImage) && backgroundImage != null)
        backgroundImage.AsyncLoadSprite(m.backgroundImage);
    }

    /// <summary>
    /// Delegates to the controller, which opens the url and hides the dialog.
    /// </summary>
    public void Rate() {
      _controller.RateThisGame();
    }
  }
}

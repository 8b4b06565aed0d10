/*
 * Fills the mandatory notice dialog from its message: each text is set, and each image is loaded
 * by the name in the message, only when that message field is non-empty and the matching
 * serialized reference is assigned.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.DisplayNotice.UI {
  public class MandatoryNoticeViewConfig {
    /// <summary>
    /// Carried along with the message; this view reads only the message.
    /// </summary>
    public MandatoryNoticeViewController controller;
    public MandatoryNoticeMessage message;
  }

  public class MandatoryNoticeView : MonoBehaviour, IConfigurable<MandatoryNoticeViewConfig> {
    [SerializeField]
    FontController headerText;
    [SerializeField]
    FontController bodyText;
    [SerializeField]
    FontController buttonText;
    [SerializeField]
    UnityEngine.UI.Image headerImage;
    [SerializeField]
    UnityEngine.UI.Image backgroundImage;
    [SerializeField]
    UnityEngine.UI.Image buttonImage;

    public void Configure(MandatoryNoticeViewConfig config) {
      // config.message is read without a null check, so it must be set.
      MandatoryNoticeMessage m = config.message;
      
      // An empty field keeps whatever the prefab already shows; e.g. a null headerText leaves the
      // default header.
      if(!string.IsNullOrEmpty(m.headerText) && headerText != null)
        headerText.text = m.headerText;
      
      if(!string.IsNullOrEmpty(m.text) && bodyText != null)
        bodyText.text = m.text;

      if(!string.IsNullOrEmpty(m.buttonText) && buttonText != null)
        buttonText.text = m.buttonText;

      if(!string.IsNullOrEmpty(m.headerImage) && headerImage != null)
        headerImage.AsyncLoadSprite(m.headerImage);

      if(!string.IsNullOrEmpty(m.backgroundImage) && backgroundImage != null)
        backgroundImage.AsyncLoadSprite(m.backgroundImage);

      if(!string.IsNullOrEmpty(m.buttonImage) && buttonImage != null)
        buttonImage.AsyncLoadSprite(m.buttonImage);
    }
  }
}

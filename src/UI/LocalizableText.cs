using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    /// <summary>
    /// Used for automatic localization. This will look for the "LocalizationKey" field in the AppStringsEN localization resource and map it to whatever the current FontController text object value is. 
    /// ie. the "LocalizationKey" string must be a natural match to an AppStringsEn string if bypassLocalization is false.
    /// </summary>
    [RequireComponent(typeof(FontController))]
    [AddComponentMenu("Belsavel/Text Utils/Localizable Text")]
    public class LocalizableText : MonoBehaviour
    {
        /// <summary>
        /// The Localization Key Value
        /// </summary>
        public string LocalizationKey;

        /// <summary>
        /// Indicates to bypass localization and only go with the font controller's pre-set text.
        /// </summary>
        public bool bypassLocalization = false;

        /// <summary>
        /// Links the FontController before any text is assigned. LocalizationKey must not be null,
        /// because Length is read.
        /// </summary>
        public void Awake()
        {
            // Get text + font controller
            FontController fontController = GetComponent<FontController>();
            fontController.LinkComponents();

            // Assign localized strings
            if (LocalizationKey.Length == 0)
            {
                // An empty key keeps whatever text the FontController already has.
                return;
            }

            // Map to the localization key in AppStrings, then assign to font controller
            bool wasAssigned = AssignLocalizedTextOnTextComponent(fontController);

            if (!wasAssigned)
            {
                Debug.LogWarning("Localized Text not found for Key: " + LocalizationKey, gameObject);
            }

        }

        public bool HasValidKey()
        {
            // A single-character key counts as invalid here, even though Awake still tries it.
            return (LocalizationKey.Length > 1);
        }

        /// <summary>
        /// Finds the string data in the current app strings AND replaces the FontController's text field with the value.
        /// </summary>
        /// <returns>True if the value was found and replaced.</returns>
        public bool AssignLocalizedTextOnTextComponent(FontController fontController)
        {
            if (bypassLocalization)
            {
                // Bypass reports success so Awake logs no warning, and the text is left as it was.
                return true;
            }

            string localizedText = string.Empty;
            
            // Find localized text
            localizedText = Singleton<AppStrings>.Instance.StringForKey(LocalizationKey);

            // Assign the localized text value
            if (string.IsNullOrEmpty(localizedText))
            {
                // A missing or empty translation leaves the current text unchanged and reports
                // failure to the caller.
                return false;
            }

            fontController.text = localizedText;

            return true;
        }

    }
}

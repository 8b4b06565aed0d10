/*
 * Declares an event type enum for a distance transform computation and a struct of font creation
 * settings.
 */
namespace TMPro
{
    public enum Compute_DistanceTransform_EventTypes : int { Processing, Completed }

    /// <summary>
    /// [System.Serializable] marks these public fields for serialization, so renaming or retyping
    /// one changes the stored shape.
    /// </summary>
    [System.Serializable]
    public struct FontCreationSetting
    {
        public string fontSourcePath;
        public int fontSizingMode;
        public int fontSize;
        public int fontPadding;
        public int fontPackingMode;
        public int fontAtlasWidth;
        public int fontAtlasHeight;
        public int fontCharacterSet;
        public int fontStyle;
        public float fontStlyeModifier;
        public int fontRenderMode;
        public bool fontKerning;
    }
}

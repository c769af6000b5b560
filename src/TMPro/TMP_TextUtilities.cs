/*
 * Declares small TMPro data types: an anchor-position enum nested in a static holder class, a
 * serializable struct of font-creation settings, and a two-state processing or completed event
 * enum.
 */
using UnityEngine;


namespace TMPro
{
    public static class TMP_Compatibility
    {
        public enum AnchorPositions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, BaseLine }
    }


    /// <summary>
    /// Serializable so Unity can store it; apart from the path, the kerning flag and one float,
    /// every setting is a plain int rather than an enum.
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


    public enum Compute_DistanceTransform_EventTypes { Processing, Completed }
}

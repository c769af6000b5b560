/*
 * Declares TMPro enums for character versus sprite elements, the masking modes, and whether mask
 * offsets are percentages or pixels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TMP_CharacterType { Character, Sprite };


    public enum MaskingTypes
    {
        MaskOff,
        MaskHard,
        MaskSoft
    }

    public enum MaskingOffsetMode
    {
        Percentage,
        Pixel
    }
}

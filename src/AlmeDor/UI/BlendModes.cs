/*
 * Two byte-backed enums of blending modes; the special set repeats the standard values 0 to 6.
 */
namespace AlmeDor.UI
{
    /// <summary>
    /// Special Blending Modes
    /// </summary>
    public enum BlendSpecial : byte
    {
        Opaque = 0,
        Alpha = 1,
        Additive = 2,
        Multiplicative = 3,
        MultiplicativeX2 = 4,
        Subtractive = 5,
        Invert = 6,
        /// <summary>
        /// Screen exists only in the special set.
        /// </summary>
        Screen = 7,
    }

    /// <summary>
    /// Standard Blending Modes
    /// </summary>
    public enum BlendStandard : byte
    {
        Opaque = 0,
        Alpha = 1,
        Additive = 2,
        Multiplicative = 3,
        MultiplicativeX2 = 4,
        Subtractive = 5,
        Invert = 6,
    }
}

/// <summary>
/// A Character and its Glyph
/// </summary>
public struct CharEntry
{
    public char Symbol;
    public GlyphInfo Glyph;
}

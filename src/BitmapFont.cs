using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

/// <summary>
/// Font data: the texture, each glyph's bounds (left, top, width, height), baselines and kerning
/// </summary>
public abstract class BitmapFont
{
    public Texture2D Texture;
    public Vector4[] GlyphBounds;
    public float[] Baselines;
    public List<KerningPair>[] Kerning;
}

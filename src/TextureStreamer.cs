/*
 * Two classes of identical shape, each pairing a texture with an index, offsets, scale and alpha.
 * Release disposes the texture and sets the field to null, so a second Release throws.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public sealed class SpriteSlot
{
    public Texture2D Texture;
    public int Index;
    public float OffsetX = 0;
    public float OffsetY = 0;
    public float Scale = 0;
    public float Alpha = 0;
    public SpriteSlot(Texture2D texture)
    {
        this.Texture = texture;
    }
    public void Release()
    {
        Texture.Dispose();
        Texture = null;
    }
}

/// <summary>
/// GameAssets builds these handles and packs them into its atlas.
/// </summary>
public sealed class SpriteHandle
{
    public Texture2D Texture;
    public int Index;
    public float OffsetX = 0;
    public float OffsetY = 0;
    public float Scale = 0;
    public float Alpha = 0;

    public SpriteHandle(Texture2D texture)
    {
        this.Texture = texture;
    }
    public void Release()
    {
        Texture.Dispose();
        Texture = null;
    }
}

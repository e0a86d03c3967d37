using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

/// <summary>
/// Render Batch Data
/// </summary>
public abstract class RenderBatch
{
    public Texture2D Texture;
    public Vector4[] Colors;
    public float[] Widths;
    public List<KerningPair>[] Passes;
}

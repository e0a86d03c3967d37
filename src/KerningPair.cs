using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeDor;

/// <summary>
/// Plain pair of a kind byte and an index. The constructor checks neither.
/// </summary>
public struct KerningPair
{
    public byte Kind;
    public int Index;

    public KerningPair(byte kind, int i)
    {
        Kind = kind;
        Index = i;
    }
}

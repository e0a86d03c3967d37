using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeDor;

/// <summary>
/// The following letter and the advance adjustment before it. The constructor checks neither.
/// </summary>
public struct KerningPair
{
    public byte Letter;
    public int Adjustment;

    public KerningPair(byte letter, int adjustment)
    {
        Letter = letter;
        Adjustment = adjustment;
    }
}

/*
 * Evaluates a cubic Bézier from four public points in Bernstein form; t 0 gives Start, t 1 gives
 * End.
 */
using System;
using Microsoft.Xna.Framework;

public sealed class CubicBezier
{
    public Vector2 Start, FirstControl, SecondControl, End;

    public Vector2 Evaluate(float t)
    {
        return
            (float)Math.Pow((1f - t), 3) * Start + 3 * t * (float)Math.Pow((1f - t), 2) *
            FirstControl + 3 * (float)Math.Pow(t, 2) * (1f - t) * SecondControl +
                (float)Math.Pow(t, 3) * End;
    }
}

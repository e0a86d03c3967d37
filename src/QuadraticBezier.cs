/*
 * Evaluates a quadratic Bézier from Start, Control and End in Bernstein form; t 0 gives Start, t 1
 * gives End.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using AlmeDor;

public sealed class QuadraticBezier
{
    public Vector2 Start,   // start
                   Control, // crest of wave
                   End;     // end 

    public Vector2 Evaluate(float t)
    {
        return (float)Math.Pow((1f - t), 2) * Start + 2 * t * (1f - t) * Control + (float)Math.Pow(t, 2) * End;
    }
}

/*
 * Returns the straight-line point between Start and End at t, unclamped.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public sealed class LinearCurve
{
    public Vector2 Start, End;

    public Vector2 Lerp(float t)
    {
        return Vector2.Lerp(Start, End, t);
    }
}

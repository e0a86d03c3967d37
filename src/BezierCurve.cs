/*
 * Evaluates a Bézier curve of any degree in Bernstein form from the ControlPoints list, which
 * callers fill directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

public sealed class BezierCurve
{
    public List<Vector2> ControlPoints = new List<Vector2>();

    public BezierCurve()
    {
    }

    public Vector2 PointAt(float t)
    {
        // Fewer than two points gives Vector2.Zero, even when one point is set.
        if (ControlPoints.Count > 1)
        {
            int pointsLength = ControlPoints.Count;
            Vector2 lerpVector = (float)Math.Pow((1 - t), pointsLength - 1) * ControlPoints[0];
            // The end points carry weight one and are added outside the loop; only interior points
            // take VectorMath.Combinations(n - 1, index) as their weight.
            for (int index = 1; index < ControlPoints.Count - 1; ++index)
            {
                lerpVector += VectorMath.Combinations(pointsLength - 1, index) * (float)Math.Pow((1 - t), pointsLength - 1 - index) * ((float)Math.Pow(t, index) * ControlPoints[index]);
            }
            lerpVector += (float)Math.Pow(t, pointsLength - 1) * ControlPoints[ControlPoints.Count - 1];
            return lerpVector;
        }
        return Vector2.Zero;
    }
}

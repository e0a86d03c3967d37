/*
 * Holds shared static defaults: a frame time of 1/60 second, a 200/255 colour scale, and an
 * all-NaN vector and quaternion that mark a position or rotation as unset.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

public struct Defaults
{
    #region Constants

    public static float FrameTime = 1 / 60f;
    public static float ColorScale = 200 / 255f;

    #endregion

    #region Global Matrices

    public static Vector3 UnsetPosition = new Vector3(Single.NaN, Single.NaN, Single.NaN);
    public static Quaternion UnsetRotation = new Quaternion(Single.NaN, Single.NaN, Single.NaN, Single.NaN);

    #endregion
}

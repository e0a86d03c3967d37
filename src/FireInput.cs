using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeDor;

/// <summary>
///     Input describing a firing action in a given mode.
/// </summary>
public sealed partial class FireInput : Input
{
    /// <summary>
    /// Fire command queued for one player. Its Type is set from TypeCode, which is 2.
    /// </summary>
    public FireMode Mode;
    public int Count;
    public float Strength;

    ///  <param name="player_ID"> 
    ///     The player_ID that this input describes.
    /// </param>
    ///  <param name="mode">
    ///     The firing mode.
    /// </param>
    public FireInput(int player_ID, FireMode mode)
    {
        Player_ID = player_ID;
        Mode = mode;
        // Strength defaults to 1 and Count defaults to 0. Only the four-argument overload sets a
        // repeat count.
        Strength = 1.0f;
        Count = 0;
        Type = TypeCode;
    }

    public FireInput(int player_ID, FireMode mode, float strength)
    {
        Player_ID = player_ID;
        Mode = mode;
        Strength = strength;
        Count = 0;
        Type = TypeCode;
    }

    /// <param name="amount"> 
    ///     The amount of times the action should take place.
    /// </param>
    public FireInput(int player_ID, FireMode mode, float strength, int amount)
    {
        Player_ID = player_ID;
        Mode = mode;
        Strength = strength;
        Count = amount;
        Type = TypeCode;
    }

    /// <summary>
    /// This is a static field and not a const. The constructors copy whatever value it holds when
    /// they run.
    /// </summary>
    public static Byte TypeCode = 2;

    /// <summary>
    ///     Which offset of the captured mouse from the window centre the input reads: both axes
    ///     averaged, one axis either way, or one direction of one axis.
    /// </summary>
    public enum FireMode
    {
        XY,
        X,
        Y,
        NEG_X,
        POS_X,
        NEG_Y,
        POS_Y,
    }

    /// <summary>
    ///     Constructs a fire input and adds it to the input list.
    /// </summary>
    static public FireInput Create(int player_ID, FireMode mode)
    {
        FireInput c = new FireInput(player_ID, mode);
        InputManager.Inputs.Add(c);
        return c;
    }

    static public FireInput Create(int player_ID, FireMode mode, float strength)
    {
        FireInput c = new FireInput(player_ID, mode, strength);
        InputManager.Inputs.Add(c);
        return c;
    }

    static public FireInput Create(int player_ID, FireMode mode, float strength, int amount)
    {
        FireInput c = new FireInput(player_ID, mode, strength, amount);
        InputManager.Inputs.Add(c);
        return c;
    }
}

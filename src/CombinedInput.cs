/*
 * Builds an input that pairs two other inputs for one player, with type code 3 and a factor of 1;
 * Create constructs one, appends it to InputManager.Inputs and returns it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeDor;

public sealed class CombinedInput : Input
{
    public Input First;
    public Input Second;

    public CombinedInput(int player_ID, Input control1, Input control2)
    {
        Player_ID = player_ID;
        Factor = 1.0f;
        First = control1;
        Second = control2;
        Type = TypeCode;
    }
    public static Byte TypeCode = 3;
    static public CombinedInput Create(int player_ID, Input control1, Input control2)
    {
        CombinedInput sum = new CombinedInput(player_ID, control1, control2);
        InputManager.Inputs.Add(sum);
        return sum;
    }
}

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AlmeDor;

/// <summary>
///     Input describing a single button press.
/// </summary>
public sealed class PressInput : Input
{
    /// <summary>
    ///     The button that was pressed.
    /// </summary>
    public Input.ButtonIndex Button;

    ///  <param name="player_ID"> 
    ///     The player_ID that this input describes.
    /// </param>
    public PressInput(int player_ID, Input.ButtonIndex button)
    {
        //Defaults
        Player_ID = player_ID;
        // Uses Factor where FireInput uses Strength, and sets it to 1.
        Button = button;
        Factor = 1.0f;
        Type = TypeCode;
    }

    /// <summary>
    /// Type tag 1. It must stay distinct from the tags of the other Input subclasses, which are 2
    /// and 3.
    /// </summary>
    public static Byte TypeCode = 1;

    /// <summary>
    ///     Pushes a press to the input list, in essence a discrete one-time action.
    /// </summary>
    ///  <param name="player_ID"> 
    ///     The player_ID that this input describes.
    /// </param>
    static public PressInput Create(int player_ID, Input.ButtonIndex button)
    {
        PressInput pulse = new PressInput(player_ID, button);
        InputManager.Inputs.Add(pulse);
        return pulse;
    }
}

/*
 * Binds a keyboard key to a player ID with a factor of 1; Create also adds the new binding to
 * InputManager.Inputs, which the constructor alone does not.
 */
using AlmeDor;
using Microsoft.Xna.Framework.Input;

public sealed class KeyInput : Input
{
    public static byte KeyTypeId = 0;

    public static KeyInput Create(int ID, Keys K)
    {
        KeyInput NewInput = new KeyInput(ID, K);
        InputManager.Inputs.Add(NewInput);

        return NewInput;
    }

    // ---------------------------------------------------------------------

    public Keys Key;

    public KeyInput(int ID, Keys K) // Constructor
    {
        Player_ID = ID;
        Key = K;

        Factor = 1;
        Type = KeyTypeId;
    }
}

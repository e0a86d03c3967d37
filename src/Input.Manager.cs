using AlmeDor;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

/// <summary>
/// Called once per frame after BlockadeGame.CurrentKeyboard and CurrentMouse hold this frame's
/// state; each Input keeps a frame counter and Pressed, Pressing and Released flags.
/// </summary>
public static class InputManager
{
    public static List<Input> Inputs = new List<Input>();

    public static KeyboardMessageFilter Bindings = new KeyboardMessageFilter();

    public static bool CaptureMouse = false;

    public static void Update()
    {
        for (int i = 0; i < Inputs.Count; i++)
        {
            ICurrent = Inputs[i];
            // Released lasts only the frame it was set in; it is cleared here before any input is
            // read again.
            if (ICurrent.Released) ICurrent.Released = false;

            Type = ICurrent.Type;

            // A combined input is not read directly: both of its parts are fed first and the pair
            // is then built from their results.
            if (Type != CombinedInput.TypeCode) FeedInput(); // -----------------------------------------
            else
            {
                ITKeys = (CombinedInput) ICurrent;

                ICurrent = ITKeys.First;
                Type = ITKeys.First.Type;
                FeedInput();

                ICurrent = ITKeys.Second;
                Type = ITKeys.Second.Type;
                FeedInput();

                // The pair counts as held while either part is held, and keeps its own counter, so
                // Pressed is true only on the first frame of holding; pressing the second part
                // while the first is down does not trigger it again.
                ITKeys.Released = ITKeys.Pressing && !ITKeys.First.Pressing && !ITKeys.Second.Pressing;
                ITKeys.Pressing = ITKeys.First.Pressing || ITKeys.Second.Pressing;
                if (ITKeys.Pressing) ITKeys.Counter++;
                else ITKeys.Counter = 0;
                ITKeys.Pressed = ITKeys.Counter == 1;
            }
        }

        // The cursor is put back at the centre after reading, so next frame's offset from centre
        // is the movement since this frame.
        if (CaptureMouse) Microsoft.Xna.Framework.Input.Mouse.SetPosition(BlockadeGame.CenterX, BlockadeGame.CenterY);

        // Stored after the loop, so on the first frame of capture relative inputs still see the
        // old value and stay idle.
        CaptureMouse_Old = CaptureMouse;
    }

    // ---------------------------------------------------------------------

    private static Input ICurrent;

    private static KeyInput IKeyboard;
    private static PressInput IMouse;

    private static CombinedInput ITKeys;

    private static FireInput IRelativeMouse_;

    private static byte Type;

    private static bool CaptureMouse_Old = false;

    private static void FeedInput()
    {
        if (Type == KeyInput.KeyTypeId)
        {
            IKeyboard = (KeyInput) ICurrent;

            // Counter counts frames held: Pressed is true only when it is 1, and Pressing while
            // the key stays down.
            if (BlockadeGame.CurrentKeyboard.IsKeyDown(IKeyboard.Key))
            {
                IKeyboard.Counter++;

                IKeyboard.Pressed  = IKeyboard.Counter == 1;
                IKeyboard.Pressing = true;
                IKeyboard.Released = false;
            }
            else
            {
                IKeyboard.Counter = 0;
                // Released is true only on the frame the key goes up after being held.
                IKeyboard.Released = IKeyboard.Pressing;
                IKeyboard.Pressing = IKeyboard.Pressed = false;
            }
        }
        else if (Type == PressInput.TypeCode)
        {
            IMouse = (PressInput) ICurrent;

            if (IMouse.Button == Input.ButtonIndex.LEFT) // ---------------------------
            {
                if (BlockadeGame.CurrentMouse.LeftButton == ButtonState.Pressed)
                {
                    IMouse.Counter++;

                    IMouse.Pressed  = IMouse.Counter == 1;
                    IMouse.Pressing = true;
                    IMouse.Released = false;
                }
                else
                {
                    IMouse.Counter = 0;
                    IMouse.Released = IMouse.Pressing;
                    IMouse.Pressing = IMouse.Pressed = false;
                }
            }
            else if (IMouse.Button == Input.ButtonIndex.RIGHT) // ---------------------
            {
                if (BlockadeGame.CurrentMouse.RightButton == ButtonState.Pressed)
                {
                    IMouse.Counter++;

                    IMouse.Pressed  = IMouse.Counter == 1;
                    IMouse.Pressing = true;
                    IMouse.Released = false;
                }
                else
                {
                    IMouse.Counter = 0;
                    IMouse.Released = IMouse.Pressing;
                    IMouse.Pressing = IMouse.Pressed = false;
                }
            }
            else if (IMouse.Button == Input.ButtonIndex.MIDDLE) // --------------------
            {
                if (BlockadeGame.CurrentMouse.MiddleButton == ButtonState.Pressed)
                {
                    IMouse.Counter++;

                    IMouse.Pressed  = IMouse.Counter == 1;
                    IMouse.Pressing = true;
                    IMouse.Released = false;
                }
                else
                {
                    IMouse.Counter = 0;
                    IMouse.Released = IMouse.Pressing;
                    IMouse.Pressing = IMouse.Pressed = false;
                }
            }
        }
        else if (Type == FireInput.TypeCode)
        {
            IRelativeMouse_ = (FireInput) ICurrent;

            // Relative inputs read nothing unless capture was on both this frame and last; the
            // first frame's offset comes from an uncentred cursor.
            if (!CaptureMouse || !CaptureMouse_Old) // ----------------
            {
                IRelativeMouse_.Counter = 0;
                IRelativeMouse_.Released = IRelativeMouse_.Pressing;
                IRelativeMouse_.Pressing = IRelativeMouse_.Pressed = false;
                IRelativeMouse_.Factor = 0;

                return;
            }

            if (IRelativeMouse_.Mode == FireInput.FireMode.XY)
            {
                int Dist_X = BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX;
                int Dist_Y = BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY;

                if ((Dist_X != 0) || (Dist_Y != 0))
                {
                    // XY mode averages the two offsets, so equal and opposite moves cancel; X = 6,
                    // Y = -2 gives D = 2.
                    int D = (Dist_X + Dist_Y) / 2;

                    // Count is a dead zone: only an offset strictly beyond it triggers the input.
                    if (System.Math.Abs(D) > IRelativeMouse_.Count)
                    {
                        IRelativeMouse_.Counter++;

                        IRelativeMouse_.Pressed  = IRelativeMouse_.Counter == 1;
                        IRelativeMouse_.Pressing = true;
                        IRelativeMouse_.Factor   = D * IRelativeMouse_.Strength;
                        IRelativeMouse_.Released = false;

                        return;
                    }
                }

                IRelativeMouse_.Counter = 0;
                IRelativeMouse_.Released = IRelativeMouse_.Pressing;
                IRelativeMouse_.Pressing = IRelativeMouse_.Pressed = false;
                IRelativeMouse_.Factor = 0;

                return;
            }
            else if (IRelativeMouse_.Mode == FireInput.FireMode.X) // --------
            {
                int Dist_X = BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX;
                // X and Y modes use the magnitude, so Factor is never negative for movement either
                // way.
                int dist_X = System.Math.Abs(Dist_X);

                if ((Dist_X != 0) && (dist_X > IRelativeMouse_.Count))
                {
                    IRelativeMouse_.Counter++;

                    IRelativeMouse_.Pressed  = IRelativeMouse_.Counter == 1;
                    IRelativeMouse_.Pressing = true;
                    IRelativeMouse_.Factor   = dist_X * IRelativeMouse_.Strength;
                    IRelativeMouse_.Released = false;
                }
                else
                {
                    IRelativeMouse_.Counter = 0;
                    IRelativeMouse_.Released = IRelativeMouse_.Pressing;
                    IRelativeMouse_.Pressing = IRelativeMouse_.Pressed = false;
                    IRelativeMouse_.Factor = 0;
                }
            }
            else if (IRelativeMouse_.Mode == FireInput.FireMode.Y) // --------
            {
                int Dist_Y = BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY;
                int dist_Y = System.Math.Abs(Dist_Y);

                if ((Dist_Y != 0) && (dist_Y > IRelativeMouse_.Count))
                {
                    IRelativeMouse_.Counter++;

                    IRelativeMouse_.Pressed  = IRelativeMouse_.Counter == 1;
                    IRelativeMouse_.Pressing = true;
                    IRelativeMouse_.Factor   = dist_Y * IRelativeMouse_.Strength;
                    IRelativeMouse_.Released = false;
                }
                else
                {
                    IRelativeMouse_.Counter = 0;
                    IRelativeMouse_.Released = IRelativeMouse_.Pressing;
                    IRelativeMouse_.Pressing = IRelativeMouse_.Pressed = false;
                    IRelativeMouse_.Factor = 0;
                }
            }
            else if (IRelativeMouse_.Mode == FireInput.FireMode.NEG_X) // ----
            {
                int Dist_X = BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX;

                // Directional modes only trigger in one sign; Factor is the distance in that
                // direction times Strength.
                if (-Dist_X > IRelativeMouse_.Count)
                {
                    IRelativeMouse_.Counter++;

                    IRelativeMouse_.Pressed  = IRelativeMouse_.Counter == 1;
                    IRelativeMouse_.Pressing = true;
                    IRelativeMouse_.Factor   = -Dist_X * IRelativeMouse_.Strength;
                    IRelativeMouse_.Released = false;
                }
                else
                {
                    IRelativeMouse_.Counter = 0;
                    IRelativeMouse_.Released = IRelativeMouse_.Pressing;
                    IRelativeMouse_.Pressing = IRelativeMouse_.Pressed = false;
                    IRelativeMouse_.Factor = 0;
                }
            }
            else if (IRelativeMouse_.Mode == FireInput.FireMode.POS_X) // ----
            {
                int Dist_X = BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX;

                if (Dist_X > IRelativeMouse_.Count)
                {
                    IRelativeMouse_.Counter++;

                    IRelativeMouse_.Pressed  = IRelativeMouse_.Counter == 1;
                    IRelativeMouse_.Pressing = true;
                    IRelativeMouse_.Factor   = Dist_X * IRelativeMouse_.Strength;
                    IRelativeMouse_.Released = false;
                }
                else
                {
                    IRelativeMouse_.Counter = 0;
                    IRelativeMouse_.Released = IRelativeMouse_.Pressing;
                    IRelativeMouse_.Pressing = IRelativeMouse_.Pressed = false;
                    IRelativeMouse_.Factor = 0;
                }
            }
            else if (IRelativeMouse_.Mode == FireInput.FireMode.NEG_Y) // ----
            {
                int Dist_Y = BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY;

                if (-Dist_Y > IRelativeMouse_.Count)
                {
                    IRelativeMouse_.Counter++;

                    IRelativeMouse_.Pressed  = IRelativeMouse_.Counter == 1;
                    IRelativeMouse_.Pressing = true;
                    IRelativeMouse_.Factor   = -Dist_Y * IRelativeMouse_.Strength;
                    IRelativeMouse_.Released = false;
                }
                else
                {
                    IRelativeMouse_.Counter = 0;
                    IRelativeMouse_.Released = IRelativeMouse_.Pressing;
                    IRelativeMouse_.Pressing = IRelativeMouse_.Pressed = false;
                    IRelativeMouse_.Factor = 0;
                }
            }
            else if (IRelativeMouse_.Mode == FireInput.FireMode.POS_Y) // ----
            {
                int Dist_Y = BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY;

                if (Dist_Y > IRelativeMouse_.Count)
                {
                    IRelativeMouse_.Counter++;

                    IRelativeMouse_.Pressed  = IRelativeMouse_.Counter == 1;
                    IRelativeMouse_.Pressing = true;
                    IRelativeMouse_.Factor   = Dist_Y * IRelativeMouse_.Strength;
                    IRelativeMouse_.Released = false;
                }
                else
                {
                    IRelativeMouse_.Counter = 0;
                    IRelativeMouse_.Released = IRelativeMouse_.Pressing;
                    IRelativeMouse_.Pressing = IRelativeMouse_.Pressed = false;
                    IRelativeMouse_.Factor = 0;
                }
            }
        }
    }
}

/*
 * Turns raw keyboard, mouse-button and mouse-motion readings into per-frame states on each
 * registered input: Pressed on the first held frame, Pressing while held, Released on the first
 * frame after, and a Counter of consecutive held frames. Update walks Inputs once per frame and
 * hands each entry to FeedInput through static scratch fields. A combined entry feeds both of its
 * members and then merges their states. Motion inputs measure the pointer's offset from the window
 * center, so they only report while CaptureMouse has been on for two frames running, and Update
 * recentres the pointer at its end whenever capture is on.
 */
using AlmeDor;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

public static class InputManager
{
    /// <summary>
    /// Inputs polled each frame in list order; a combined entry updates its two members itself.
    /// </summary>
    public static List<Input> Inputs = new List<Input>();

    /// <summary>
    /// Keyboard message filter shared across the program; EntityMenu switches it off while a file
    /// dialog is open.
    /// </summary>
    public static KeyboardMessageFilter Bindings = new KeyboardMessageFilter();

    /// <summary>
    /// When true, the pointer is pulled back to the window center at the end of every Update, and
    /// motion inputs read their offset from there.
    /// </summary>
    public static bool CaptureMouse = false;

    /// <summary>
    /// Meant to run once per frame: the Counter-based Pressed and Released flags count calls as
    /// frames, and the recentring at the end is what the next call's motion offsets are measured
    /// against.
    /// </summary>
    public static void Update()
    {
        for (int i = 0; i < Inputs.Count; i++)
        {
            CurrentInput = Inputs[i];
            // Clears a Released flag left from the last frame. The key, button and motion branches
            // of FeedInput set it again, but an input no branch handles, such as a button other
            // than left, right or middle, only has it cleared here, so Released never lasts past
            // one frame.
            if (CurrentInput.Released) CurrentInput.Released = false;

            Type = CurrentInput.Type;

            // FeedInput takes no arguments and reads CurrentInput and Type, so both are set before
            // every call.
            if (Type != CombinedInput.TypeCode) FeedInput(); // -----------------------------------------
            else
            {
                CurrentPair = (CombinedInput) CurrentInput;

                // Both members are fed before the pair's state is derived from them, so the pair
                // sees this frame's values.
                CurrentInput = CurrentPair.First;
                Type = CurrentPair.First.Type;
                FeedInput();

                CurrentInput = CurrentPair.Second;
                Type = CurrentPair.Second.Type;
                FeedInput();

                // The pair is released on the frame where it was held before and neither member is
                // held now; this must run before Pressing is overwritten on the next line.
                CurrentPair.Released = CurrentPair.Pressing && !CurrentPair.First.Pressing && !CurrentPair.Second.Pressing;
                CurrentPair.Pressing = CurrentPair.First.Pressing || CurrentPair.Second.Pressing;
                // Example: first member held in frames 1–2, second in frames 2–4: the pair's
                // Counter goes 1, 2, 3, 4 and Pressed is true only in frame 1, so switching from
                // one member to the other mid-press does not press again.
                if (CurrentPair.Pressing) CurrentPair.Counter++;
                else CurrentPair.Counter = 0;
                CurrentPair.Pressed = CurrentPair.Counter == 1;
            }
        }

        // Recentring after every input has been read means the offset seen next frame is the
        // pointer's movement during that frame.
        if (CaptureMouse) Microsoft.Xna.Framework.Input.Mouse.SetPosition(BlockadeGame.CenterX, BlockadeGame.CenterY);

        // Kept so FeedInput can tell the first captured frame, when the pointer has not been
        // recentred yet, from later ones.
        CaptureMouse_Old = CaptureMouse;
    }

    // ---------------------------------------------------------------------

    private static Input CurrentInput;

    /// <summary>
    /// Typed views of CurrentInput, each set by its own branch of FeedInput before it is read.
    /// </summary>
    private static KeyInput CurrentKey;
    private static PressInput CurrentButton;

    private static CombinedInput CurrentPair;

    private static FireInput CurrentMotion;

    /// <summary>
    /// Type code of CurrentInput, compared with KeyInput.KeyTypeId, PressInput.TypeCode and
    /// FireInput.TypeCode to pick a branch.
    /// </summary>
    private static byte Type;

    private static bool CaptureMouse_Old = false;

    private static void FeedInput()
    {
        // Example: a key down in frames 1–3 and up in frame 4 gives Counter 1, 2, 3, 0; Pressed is
        // true only in frame 1, and Released only in frame 4, because by frame 5 Pressing is
        // already false.
        if (Type == KeyInput.KeyTypeId)
        {
            CurrentKey = (KeyInput) CurrentInput;

            if (BlockadeGame.CurrentKeyboard.IsKeyDown(CurrentKey.Key))
            {
                CurrentKey.Counter++;

                CurrentKey.Pressed  = CurrentKey.Counter == 1;
                CurrentKey.Pressing = true;
                CurrentKey.Released = false;
            }
            else
            {
                CurrentKey.Counter = 0;
                CurrentKey.Released = CurrentKey.Pressing;
                CurrentKey.Pressing = CurrentKey.Pressed = false;
            }
        }
        else if (Type == PressInput.TypeCode)
        {
            CurrentButton = (PressInput) CurrentInput;

            // Each button branch follows the key pattern, reading its own button from
            // BlockadeGame.CurrentMouse; any other Button value leaves the input as it was.
            if (CurrentButton.Button == Input.ButtonIndex.LEFT) // ---------------------------
            {
                if (BlockadeGame.CurrentMouse.LeftButton == ButtonState.Pressed)
                {
                    CurrentButton.Counter++;

                    CurrentButton.Pressed  = CurrentButton.Counter == 1;
                    CurrentButton.Pressing = true;
                    CurrentButton.Released = false;
                }
                else
                {
                    CurrentButton.Counter = 0;
                    CurrentButton.Released = CurrentButton.Pressing;
                    CurrentButton.Pressing = CurrentButton.Pressed = false;
                }
            }
            else if (CurrentButton.Button == Input.ButtonIndex.RIGHT) // ---------------------
            {
                if (BlockadeGame.CurrentMouse.RightButton == ButtonState.Pressed)
                {
                    CurrentButton.Counter++;

                    CurrentButton.Pressed  = CurrentButton.Counter == 1;
                    CurrentButton.Pressing = true;
                    CurrentButton.Released = false;
                }
                else
                {
                    CurrentButton.Counter = 0;
                    CurrentButton.Released = CurrentButton.Pressing;
                    CurrentButton.Pressing = CurrentButton.Pressed = false;
                }
            }
            else if (CurrentButton.Button == Input.ButtonIndex.MIDDLE) // --------------------
            {
                if (BlockadeGame.CurrentMouse.MiddleButton == ButtonState.Pressed)
                {
                    CurrentButton.Counter++;

                    CurrentButton.Pressed  = CurrentButton.Counter == 1;
                    CurrentButton.Pressing = true;
                    CurrentButton.Released = false;
                }
                else
                {
                    CurrentButton.Counter = 0;
                    CurrentButton.Released = CurrentButton.Pressing;
                    CurrentButton.Pressing = CurrentButton.Pressed = false;
                }
            }
        }
        else if (Type == FireInput.TypeCode)
        {
            CurrentMotion = (FireInput) CurrentInput;

            // Motion is read only when capture was also on last frame, since on the first captured
            // frame the pointer has not been recentred and its offset would be a false jump.
            // Otherwise the input is reset, with Released set if it was active.
            if (!CaptureMouse || !CaptureMouse_Old) // ----------------
            {
                CurrentMotion.Counter = 0;
                CurrentMotion.Released = CurrentMotion.Pressing;
                CurrentMotion.Pressing = CurrentMotion.Pressed = false;
                CurrentMotion.Factor = 0;

                return;
            }

            if (CurrentMotion.Mode == FireInput.FireMode.XY)
            {
                int Dist_X = BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX;
                int Dist_Y = BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY;

                if ((Dist_X != 0) || (Dist_Y != 0))
                {
                    // Averages the two axes with integer division that truncates toward zero, so
                    // opposite motions cancel. Example: dx 5 and dy -3 give D 1; dx 7 and dy 0
                    // give D 3.
                    int D = (Dist_X + Dist_Y) / 2;

                    // Count is a dead zone on the averaged offset: with Count 2, D must be at
                    // least 3 or at most -3, and Factor keeps D's sign.
                    if (System.Math.Abs(D) > CurrentMotion.Count)
                    {
                        CurrentMotion.Counter++;

                        CurrentMotion.Pressed  = CurrentMotion.Counter == 1;
                        CurrentMotion.Pressing = true;
                        CurrentMotion.Factor   = D * CurrentMotion.Strength;
                        CurrentMotion.Released = false;

                        return;
                    }
                }

                // Reached with no movement or movement inside the dead zone; the input goes idle.
                CurrentMotion.Counter = 0;
                CurrentMotion.Released = CurrentMotion.Pressing;
                CurrentMotion.Pressing = CurrentMotion.Pressed = false;
                CurrentMotion.Factor = 0;

                return;
            }
            else if (CurrentMotion.Mode == FireInput.FireMode.X) // --------
            {
                int Dist_X = BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX;
                // Factor uses the absolute offset, so X mode reports how far the pointer moved
                // along X but not which way; the directional modes below keep direction.
                int dist_X = System.Math.Abs(Dist_X);

                if ((Dist_X != 0) && (dist_X > CurrentMotion.Count))
                {
                    CurrentMotion.Counter++;

                    CurrentMotion.Pressed  = CurrentMotion.Counter == 1;
                    CurrentMotion.Pressing = true;
                    CurrentMotion.Factor   = dist_X * CurrentMotion.Strength;
                    CurrentMotion.Released = false;
                }
                else
                {
                    CurrentMotion.Counter = 0;
                    CurrentMotion.Released = CurrentMotion.Pressing;
                    CurrentMotion.Pressing = CurrentMotion.Pressed = false;
                    CurrentMotion.Factor = 0;
                }
            }
            else if (CurrentMotion.Mode == FireInput.FireMode.Y) // --------
            {
                int Dist_Y = BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY;
                int dist_Y = System.Math.Abs(Dist_Y);

                if ((Dist_Y != 0) && (dist_Y > CurrentMotion.Count))
                {
                    CurrentMotion.Counter++;

                    CurrentMotion.Pressed  = CurrentMotion.Counter == 1;
                    CurrentMotion.Pressing = true;
                    CurrentMotion.Factor   = dist_Y * CurrentMotion.Strength;
                    CurrentMotion.Released = false;
                }
                else
                {
                    CurrentMotion.Counter = 0;
                    CurrentMotion.Released = CurrentMotion.Pressing;
                    CurrentMotion.Pressing = CurrentMotion.Pressed = false;
                    CurrentMotion.Factor = 0;
                }
            }
            else if (CurrentMotion.Mode == FireInput.FireMode.NEG_X) // ----
            {
                int Dist_X = BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX;

                // Fires on leftward motion beyond Count and reports its size as a positive Factor.
                // Example: pointer 10 left of center with Count 2 gives -Dist_X of 10, so Factor
                // is 10 times Strength.
                if (-Dist_X > CurrentMotion.Count)
                {
                    CurrentMotion.Counter++;

                    CurrentMotion.Pressed  = CurrentMotion.Counter == 1;
                    CurrentMotion.Pressing = true;
                    CurrentMotion.Factor   = -Dist_X * CurrentMotion.Strength;
                    CurrentMotion.Released = false;
                }
                else
                {
                    CurrentMotion.Counter = 0;
                    CurrentMotion.Released = CurrentMotion.Pressing;
                    CurrentMotion.Pressing = CurrentMotion.Pressed = false;
                    CurrentMotion.Factor = 0;
                }
            }
            else if (CurrentMotion.Mode == FireInput.FireMode.POS_X) // ----
            {
                int Dist_X = BlockadeGame.CurrentMouse.X - BlockadeGame.CenterX;

                // Mirrors NEG_X for rightward motion; any leftward or small offset resets it.
                if (Dist_X > CurrentMotion.Count)
                {
                    CurrentMotion.Counter++;

                    CurrentMotion.Pressed  = CurrentMotion.Counter == 1;
                    CurrentMotion.Pressing = true;
                    CurrentMotion.Factor   = Dist_X * CurrentMotion.Strength;
                    CurrentMotion.Released = false;
                }
                else
                {
                    CurrentMotion.Counter = 0;
                    CurrentMotion.Released = CurrentMotion.Pressing;
                    CurrentMotion.Pressing = CurrentMotion.Pressed = false;
                    CurrentMotion.Factor = 0;
                }
            }
            else if (CurrentMotion.Mode == FireInput.FireMode.NEG_Y) // ----
            {
                int Dist_Y = BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY;

                // Fires on upward motion, since client-area Y grows downward; Factor is positive.
                if (-Dist_Y > CurrentMotion.Count)
                {
                    CurrentMotion.Counter++;

                    CurrentMotion.Pressed  = CurrentMotion.Counter == 1;
                    CurrentMotion.Pressing = true;
                    CurrentMotion.Factor   = -Dist_Y * CurrentMotion.Strength;
                    CurrentMotion.Released = false;
                }
                else
                {
                    CurrentMotion.Counter = 0;
                    CurrentMotion.Released = CurrentMotion.Pressing;
                    CurrentMotion.Pressing = CurrentMotion.Pressed = false;
                    CurrentMotion.Factor = 0;
                }
            }
            else if (CurrentMotion.Mode == FireInput.FireMode.POS_Y) // ----
            {
                int Dist_Y = BlockadeGame.CurrentMouse.Y - BlockadeGame.CenterY;

                // Fires on downward motion beyond Count.
                if (Dist_Y > CurrentMotion.Count)
                {
                    CurrentMotion.Counter++;

                    CurrentMotion.Pressed  = CurrentMotion.Counter == 1;
                    CurrentMotion.Pressing = true;
                    CurrentMotion.Factor   = Dist_Y * CurrentMotion.Strength;
                    CurrentMotion.Released = false;
                }
                else
                {
                    CurrentMotion.Counter = 0;
                    CurrentMotion.Released = CurrentMotion.Pressing;
                    CurrentMotion.Pressing = CurrentMotion.Pressed = false;
                    CurrentMotion.Factor = 0;
                }
            }
        }
    }
}

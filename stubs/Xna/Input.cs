// Stand-in for XNA Framework 3.1 input. Keyboard.GetState gives the keys really held: a message
// filter registered before the game's own sees every key message of the game's window and passes
// it on, so keys are seen even while a later filter consumes them. It also hands the later
// filters key messages flagged as Windows flags them: Mono marks every key-down as a repeat
// (lParam bit 30) and sets the extended-key bit (24) of a key-down at random, so the filter sets
// bit 30 only for a key already held and clears bit 24 on the modifier keys, whose left and
// right keys Mono does not tell apart by it. Mouse.GetState gives the real pointer in the
// window's client area and its buttons. No game pad is connected.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One = 0 }
}

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released = 0, Pressed = 1 }

    /// <summary>Windows' virtual-key codes, as in XNA.</summary>
    public enum Keys
    {
        Back = 0x08, Tab = 0x09, Enter = 0x0D, Escape = 0x1B, Space = 0x20,
        A = 0x41, C = 0x43, D = 0x44, E = 0x45, F = 0x46, Q = 0x51, S = 0x53, W = 0x57,
        Add = 0x6B, Subtract = 0x6D, Divide = 0x6F,
        LeftShift = 0xA0, LeftControl = 0xA2,
        OemSemicolon = 0xBA, OemPlus = 0xBB, OemComma = 0xBC, OemMinus = 0xBD, OemPeriod = 0xBE, OemQuestion = 0xBF,
        OemTilde = 0xC0, OemOpenBrackets = 0xDB, OemPipe = 0xDC, OemCloseBrackets = 0xDD, OemQuotes = 0xDE, OemBackslash = 0xE2,
    }

    public struct KeyboardState
    {
        private readonly Keys[] pressed;

        internal KeyboardState(Keys[] pressed) { this.pressed = pressed; }

        public bool IsKeyDown(Keys key) { return pressed != null && Array.IndexOf(pressed, key) >= 0; }

        public Keys[] GetPressedKeys() { return pressed == null ? new Keys[0] : (Keys[])pressed.Clone(); }
    }

    public static class Keyboard
    {
        private static readonly HashSet<Keys> held = new HashSet<Keys>();
        private static bool listening;

        public static KeyboardState GetState()
        {
            Keys[] keys = new Keys[held.Count];
            held.CopyTo(keys);
            return new KeyboardState(keys);
        }

        internal static void Listen()
        {
            if (!listening)
                Application.AddMessageFilter(new KeyListener());
            listening = true;
        }

        /// <summary>Records key-down and key-up messages and lets every message through.</summary>
        private sealed class KeyListener : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105, WM_KILLFOCUS = 0x08;
                const long Repeat = 0x40000000, Extended = 0x01000000;
                if (m.Msg == WM_KILLFOCUS)
                    held.Clear();
                if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN && m.Msg != WM_KEYUP && m.Msg != WM_SYSKEYUP)
                    return false;

                int virtualKey = (int)(long)m.WParam;
                Keys key = virtualKey == 0x10 ? Keys.LeftShift : virtualKey == 0x11 ? Keys.LeftControl : virtualKey == 0x12 ? (Keys)0xA4 : (Keys)virtualKey;
                long lParam = (long)m.LParam;
                if (virtualKey >= 0x10 && virtualKey <= 0x12)
                    lParam &= ~Extended;
                if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
                {
                    lParam = held.Contains(key) ? lParam | Repeat : lParam & ~Repeat;
                    held.Add(key);
                }
                else
                    held.Remove(key);
                m.LParam = (IntPtr)lParam;
                return false;
            }
        }
    }

    public struct MouseState
    {
        public int X { get; internal set; }
        public int Y { get; internal set; }
        public ButtonState LeftButton { get; internal set; }
        public ButtonState MiddleButton { get; internal set; }
        public ButtonState RightButton { get; internal set; }
    }

    public static class Mouse
    {
        internal static Form Window;

        public static MouseState GetState()
        {
            MouseState state = new MouseState();
            if (Window == null || Window.IsDisposed)
                return state;
            System.Drawing.Point p = Window.PointToClient(Control.MousePosition);
            MouseButtons buttons = Control.MouseButtons;
            state.X = p.X;
            state.Y = p.Y;
            state.LeftButton = (buttons & MouseButtons.Left) != 0 ? ButtonState.Pressed : ButtonState.Released;
            state.MiddleButton = (buttons & MouseButtons.Middle) != 0 ? ButtonState.Pressed : ButtonState.Released;
            state.RightButton = (buttons & MouseButtons.Right) != 0 ? ButtonState.Pressed : ButtonState.Released;
            return state;
        }

        public static void SetPosition(int x, int y)
        {
            if (Window != null && !Window.IsDisposed)
                Cursor.Position = Window.PointToScreen(new System.Drawing.Point(x, y));
        }
    }

    public struct GamePadButtons
    {
        public ButtonState Back { get { return ButtonState.Released; } }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons { get { return new GamePadButtons(); } }
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex) { return new GamePadState(); }
    }
}

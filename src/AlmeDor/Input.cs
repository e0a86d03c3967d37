using System;

namespace AlmeDor
{
    public abstract class Input
    {
        /// <summary>
        /// ID of Player Using The Control
        /// </summary>
        public int Player_ID = 0;
        /// <summary>
        /// Countdown of Input Press (used for a press once AKA 'Pressed')
        /// </summary>
        public int Counter = 0;
        /// <summary>
        /// Magnitude returned (used for cursor movements)
        /// </summary>
        public float Factor = 0;
        /// <summary>
        /// Defines if the Control Unit is being interacted with
        /// </summary>
        public bool Pressing = false,
                    Pressed = false,
                    Released = false;
        /// <summary>
        /// Defines Which Interaction the Control Unit is
        /// </summary>
        public byte Type = 0;

        /// <summary>
        /// Mouse Buttons a PressInput Reads
        /// </summary>
        public enum ButtonIndex
        {
            LEFT,
            RIGHT,
            MIDDLE,
        }
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeDor.Cursors
{
    /// <summary>
    /// Represents the mouse cursor.
    /// </summary>
    public abstract class Cursor
    {
        /// <summary>
        /// The X coordinate of the the mouse.
        /// </summary>
        public float X = -40;
        /// <summary>
        /// The Y coordinate of the the mouse.
        /// </summary>
        public float Y = -40;
        /// <summary>
        /// The current CursorState of this Cursor.
        /// </summary>
        public StateType State;

        /// <summary>
        /// Protected, so only subclasses can be created. They must implement Update and Draw.
        /// </summary>
        protected Cursor() { }

        /// <summary>
        /// Update the mouse.
        /// </summary>
        public abstract void Update();
        /// <summary>
        /// Draw the mouse.
        /// </summary>
        public abstract void Draw();

        /// <summary>
        /// Normal is the first member, so it is the default value of State. Subclasses decide how
        /// each state is drawn.
        /// </summary>
        public enum StateType : byte
        {
            Normal,
            Hover,
            Invisible,
        }
    }
}

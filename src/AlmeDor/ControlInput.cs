namespace AlmeDor
{
    /// <summary>
    /// Represents a complete list of actions a player/AI can take at any given time.
    /// </summary>
    public class ControlInput
    {
        /// <summary>
        /// Represents the BlockEntityControlType_Vertical Up input.
        /// </summary>
        public Input Up = null;
        /// <summary>
        /// Represents the BlockEntityControlType_Vertical Down input.
        /// </summary>
        public Input Down = null;
        /// <summary>
        /// Represents the BlockEntityControlType_Horizontal Left input.
        /// </summary>
        public Input Left = null;
        /// <summary>
        /// Represents the BlockEntityControlType_Horizontal Right input.
        /// </summary>
        public Input Right = null;
        /// <summary>
        /// Represents the BlockEntityControlType_Forward Forward input.
        /// </summary>
        public Input Forward = null;
        /// <summary>
        /// Represents the BlockEntityControlType_Forward Backward input.
        /// </summary>
        public Input Backward = null;

        /// <summary>
        /// Represents a rotational Look_Up input, relative to the player's server/client-space.
        /// </summary>
        public Input Look_Up = null;
        /// <summary>
        /// Represents a rotational Look_Down input, relative to the player's server/client-space.
        /// </summary>
        public Input Look_Down = null;
        /// <summary>
        /// Represents a rotational Turn_Left input, relative to the player's server/client-space.
        /// </summary>
        public Input Turn_Left = null;
        /// <summary>
        /// Represents a rotational Turn_Right input, relative to the player's server/client-space.
        /// </summary>
        public Input Turn_Right = null;
        /// <summary>
        /// Represents a rotational Roll_Left input, relative to the player's server/client-space.
        /// </summary>
        public Input Roll_Left = null;
        /// <summary>
        /// Represents a rotational Roll_Right input, relative to the player's server/client-space.
        /// </summary>
        public Input Roll_Right = null;

        /// <summary>
        /// Represents the Action1 action.
        /// </summary>
        public Input Action1 = null;
        /// <summary>
        /// Represents the Action2 action.
        /// </summary>
        public Input Action2 = null;
        /// <summary>
        /// Represents the Action3 action.
        /// </summary>
        public Input Action3 = null;
        /// <summary>
        /// Represents the Boost action.
        /// </summary>
        public Input Boost = null;
        /// <summary>
        /// Represents the Brake action.
        /// </summary>
        public Input Brake = null;

        /// <summary>
        /// Represents the Menu action.
        /// </summary>
        public Input Menu = null;

        /// <summary>
        /// Represents the Exit action. Like the others, null means the action is unbound.
        /// </summary>
        public Input Exit = null;
        /// <summary>
        /// An empty control input.
        /// </summary>
        public static ControlInput NoInput = new ControlInput();
    }
}

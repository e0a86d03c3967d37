namespace AlmeDor.Entities.Control
{
    /// <summary>
    /// Base Class of in-Game Controls for Entities
    /// </summary>
	public abstract class EntityControl
	{
        /// <summary>
        /// The Instance of Entity that uses this
        /// </summary>
        public Entity Entity;
        /// <summary>
        /// A Reference to Entity Data - Not to be Confused with Entity Class
        /// </summary>
        public EntityData ED;
        /// <summary>
        /// Input controls that are used. - Keyboard or Mouse
        /// </summary>
        public ControlInput ControlInput;
		// Update is used to make the Entity behave
        public abstract void Update();
	}
}

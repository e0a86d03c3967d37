/// <summary>
/// Shared state for actors; subclasses supply Update, and a new actor starts disabled.
/// </summary>
public abstract class ActorBase
{
	//The entity that owns this actor
	public AlmeDor.Entity Owner;
	
	//The vehicle this actor belongs to
	public GameEntity Vehicle;
	
	//Movement
	public float Heading;
	public float Speed;
	
	//Physical state
	public float Mass;
	public float Health;
	public float Radius;
	public float Temperature;

	//Placement in the world
	public Microsoft.Xna.Framework.Vector3 Position;
	public Microsoft.Xna.Framework.Quaternion Orientation;
	
	/// <summary>
	/// Allows the game entity to be updated.
	/// </summary>
	public abstract void Update();
	
	public bool Enabled = false;
	
	protected ActorBase()
	{
	}//fend
}

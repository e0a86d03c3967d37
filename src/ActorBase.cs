/// <summary>
/// Shared state for actors; subclasses supply Update, and a new actor starts disabled.
/// </summary>
public abstract class ActorBase
{
	//The entity that owns this actor
	public AlmeDor.Entity Owner;
	
	//The vehicle this actor belongs to
	public GameEntity Vehicle;
	
	//Position in the owning entity's voxel frame (Z below)
	public float X;
	public float Y;
	
	//Physical state
	public float Z;
	public float Health;
	public float Radius;
	public float Temperature;

	//Motion and facing
	public Microsoft.Xna.Framework.Vector3 Velocity;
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

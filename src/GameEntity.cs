/*
 * Abstract base for updatable objects; each subclass supplies Update, and the base holds a
 * position stored twice, as doubles and a Vector3, an identity rotation, and ready and phase
 * flags.
 */
using AlmeDor;
using Microsoft.Xna.Framework;

public abstract class GameEntity
{
    public string Tag;
    public double X;
    public double Y;
    public double Z;
    public double RangeBuffer;
    public Quaternion Rotation = Quaternion.Identity;
    public Vector3 Position;
    public ActorBase Model;
    public ControlInput Controls;
    public int Priority;
    public bool IsPhaseActive;
    public bool IsReady;
    public abstract void Update();
}
